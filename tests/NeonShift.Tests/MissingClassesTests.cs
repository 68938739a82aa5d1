/*
 * Checks four behaviours: MakeItRain dropping a star above the camera, the magnet pulling near
 * stars, the fade-in when GameScene loads and the camera shake on death.
 */
using UnityEngine;
using Xunit;

public class MissingClassesTests
{
    [Fact]
    public void RainDropsOneStarAboveTheCameraInTheCurrentColour()
    {
        var app = Play.Begin();
        float cameraY = app.view.cameraView.transform.position.y;
        app.view.starView.MakeItRain();
        Host.Frame();

        // One call gives one star tagged Stars, more than 8.5 above the camera, with x between
        // -2.5 and 2.5 and in the current colour.
        var star = Assert.Single(app.view.starView.GetComponentsInChildren<InstantiatedStarColorResolver>()).gameObject;
        Assert.Equal("Stars", star.tag);
        Assert.True(star.transform.position.y > cameraY + 8.5f);
        Assert.InRange(star.transform.position.x, -2.5f, 2.5f);
        Assert.Equal(app.controller.smoothLerpColor, star.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void MagnetPullsNearStarsAndLeavesFarOnes()
    {
        var app = Play.Begin();
        app.view.starView.MakeItRain();
        app.view.starView.MakeItRain();
        var stars = app.view.starView.GetComponentsInChildren<InstantiatedStarColorResolver>();
        Vector3 player = app.view.playerView.transform.position;
        // One star is 3 units from the player and one is 20 above; one frame of magnet brings the
        // near star inside 2.9 and leaves the far one beyond 19.5.
        stars[0].transform.position = player + new Vector3(3f, 0f, 0f);
        stars[1].transform.position = player + new Vector3(0f, 20f, 0f);

        app.controller.CallPowerUpEffect(0);
        Host.Frame();

        player = app.view.playerView.transform.position;
        Assert.True(Vector3.Distance(stars[0].transform.position, player) < 2.9f);
        Assert.True(Vector3.Distance(stars[1].transform.position, player) > 19.5f);
    }

    [Fact]
    public void GameSceneFadesInFromBlack()
    {
        Play.Load(1);
        var fade = Camera.main.GetComponent<CameraFade>();
        Assert.True(fade.currentScreenOverlayColor.a > 0.9f);

        // The overlay goes from nearly opaque to fully transparent within the 1.2 seconds run
        // here.
        Host.Run(1.2f);

        Assert.Equal(new Color(0f, 0f, 0f, 0f), fade.currentScreenOverlayColor);
    }

    [Fact]
    public void DeathShakesTheCameraThenPutsItBack()
    {
        var app = Play.Begin();
        Host.Run(1f);
        Vector3 resting = Camera.main.transform.position;

        // The camera leaves its resting place within 0.1 seconds of a wall hit and is back on it a
        // second later.
        Host.Collide(Play.Player, "Walls");
        Host.Run(0.1f);
        Assert.NotEqual(resting, Camera.main.transform.position);

        Host.Run(1f);
        Assert.Equal(resting, Camera.main.transform.position);
    }
}
