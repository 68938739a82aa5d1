/*
 * Drives the built scenes through the Play and Host helpers. The first test loads scene 0 with a
 * saved audio state and follows it into the game scene. The second loads each of scenes 1 to 3 on
 * its own, then requires that scene to stay active and log no errors.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneTests
{
    [Theory]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void LaunchSetsTheScreenAndMusicThenLoadsTheGameKeepingTheMusic(int audioState, bool musicOn)
    {
        Play.Load(0, ("audioState", audioState));
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(853, Screen.height);
        Assert.Equal(musicOn, GameObject.Find("MainMenu").GetComponent<AudioSource>().enabled);

        // The runs of 1.9 and then 0.2 seconds bracket the switch: the menu must still be active
        // just short of two seconds and gone just after, while the AudioManager object carries
        // over.
        Host.Run(1.9f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Host.Run(0.2f);

        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("AudioManager"));
        Assert.Null(GameObject.Find("MainMenu"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void EachSceneRunsOnAFreshDeviceWithNoException(int scene)
    {
        Play.Load(scene);
        Host.Run(3f);
        Assert.Equal(scene, SceneManager.GetActiveScene().buildIndex);
        Assert.Empty(Host.Errors);
    }
}
