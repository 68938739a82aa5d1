using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game's scenes through the stand-in's host, as the example does.</summary>
static class Play
{
    /// <summary>A device with only these values saved: the scene loaded and its first frame run.</summary>
    public static void Load(int scene, params (string key, object value)[] saved)
    {
        Host.Reset(1);
        Scenes.Register();
        foreach (var pref in saved)
            if (pref.value is string text) PlayerPrefs.SetString(pref.key, text); else PlayerPrefs.SetInt(pref.key, (int)pref.value);
        Host.Load(scene);
        Host.Frame();
    }

    /// <summary>Launched from the main menu, so the music object is there; the game scene running.</summary>
    public static NeonShiftApplication Launch()
    {
        Load(0);
        Host.Run(2.2f);
        return App;
    }

    public static NeonShiftApplication App => Object.FindObjectOfType<NeonShiftApplication>();
    public static GameObject Player => GameObject.Find("Player");

    /// <summary>Runs frames for that much game time (GameScene runs 1.3 times faster than real time).</summary>
    public static void RunGame(float seconds) => Host.Run(seconds / Time.timeScale);

    public static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    public static GameObject[] Named(string name) => System.Array.FindAll(Tagged("Untagged"), go => go.name == name);

    public static void Same(Color expected, Color actual)
    {
        Assert.Equal(expected.ToString(), actual.ToString());
    }

    /// <summary>Climbs a pattern a frame, the player with the camera, until an object so tagged is there.</summary>
    public static GameObject Climb(string tag)
    {
        while (Tagged(tag).Length == 0)
        {
            Camera.main.transform.position += new Vector3(0f, 19.2f, 0f);
            Player.transform.position = Camera.main.transform.position;
            Host.Frame();
        }
        return Tagged(tag)[0];
    }

    /// <summary>Climbs until a power-up spot comes up, then gives its power-up that label.</summary>
    public static GameObject PowerUp(int label)
    {
        Climb("PowerUp");
        Host.Frame();
        var powerUp = Tagged("PowerUp")[0].GetComponent<PowerUpController>();
        powerUp.randomLabel = label;
        powerUp.GetComponent<SpriteRenderer>().sprite = powerUp.powerUpLabel[label];
        return powerUp.gameObject;
    }

    /// <summary>GameScene with the run begun by the start button.</summary>
    public static NeonShiftApplication Begin()
    {
        Load(1);
        Player.SendMessage("HandleControls");
        Host.Frame();
        return App;
    }
}
