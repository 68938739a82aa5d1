/*
 * Checks level generation in GameScene: falling obstacle waves and their gravity, how patterns
 * stack, far-piece removal, the laser line, the lens piece and the colour cycle. Tests run game
 * time or move the player and camera by hand.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void AWaveOfThreeObstaclesFallsFiveSecondsAfterTheStart()
    {
        var app = Play.Begin();
        // 5.05 game seconds after the start one alert appears 8.5 above the camera, in a lane at x
        // -2.5, 0 or 2.5.
        Play.RunGame(5.05f);
        var alert = Assert.Single(Play.Named("FallingAlert(Clone)"));
        float cameraY = Camera.main.transform.position.y;
        Assert.Equal(cameraY + 8.5f, alert.transform.position.y, 0.2f);
        Assert.Contains(alert.transform.position.x, new[] { -2.5f, 0f, 2.5f });
        Vector3 lane = alert.transform.position;

        // A second later its obstacle appears 20 above the alert under ObstaclesView, with gravity
        // 0.7 + 0.013 per game second since the start: 0.7 + 0.013 * 6 = 0.778.
        Play.RunGame(1f);
        var obstacle = Assert.Single(Play.Named("falling_obstacle_outline(Clone)"));
        Assert.Same(app.view.obstaclesView.transform, obstacle.transform.parent);
        Assert.Equal(lane.y + 20f, obstacle.transform.position.y, 0.3f);
        Assert.Equal(0.7f + 0.013f * 6f, obstacle.GetComponent<Rigidbody2D>().gravityScale, 0.01f);
        var trail = obstacle.GetComponent<TrailRenderer>();
        Assert.False(trail.enabled);

        // After 0.7 more seconds it falls with its trail on in the current colour; 1.4 seconds
        // later the wave has three obstacles, and the first is destroyed 2.6 seconds after that.
        Play.RunGame(0.7f);
        Assert.True(trail.enabled);
        Assert.Equal(app.controller.smoothLerpColor, trail.startColor);
        Assert.True(obstacle.transform.position.y < lane.y + 20f);
        Play.RunGame(1.4f);
        Assert.Equal(3, Play.Named("falling_obstacle_outline(Clone)").Length);
        Assert.Equal(2, Play.Named("FallingAlert(Clone)").Length);

        Play.RunGame(2.6f);
        Assert.True(obstacle == null);
    }

    [Fact]
    public void ObstacleGravityGrowsWithTimePlayed()
    {
        Play.Load(1);
        // Gravity stays at the base 0.7 before the start; 100 game seconds of play bring it to 0.7
        // + 0.013 * 100 = 2.0.
        Play.RunGame(3f);
        var obstacles = Play.App.view.obstaclesView;
        Assert.Equal(0.7f, obstacles.gravityScale);
        Play.Player.SendMessage("HandleControls");
        Play.RunGame(100f);
        Assert.Equal(2.0f, obstacles.gravityScale, 0.02f);
    }

    [Fact]
    public void PatternsStackEvery19Point2StartOnesUntilTheGameStarts()
    {
        Play.Load(1);
        var builder = Play.App.view.gameLevelBuildier;
        var heights = new[] { "Walls", "Glow", "Stroke" }.ToDictionary(tag => tag, tag => new List<float>());
        var bodies = new List<string>();
        void Watch(float seconds)
        {
            // Runs frames for that many game seconds at 60 per real second, divided by the 1.3
            // time scale, and records each new height of a cloned Walls, Glow or Stroke piece and
            // each new wall's name.
            for (int i = (int)(seconds / 1.3f * 60); i > 0; i--)
            {
                Host.Frame();
                foreach (var tag in heights)
                    foreach (GameObject piece in Play.Tagged(tag.Key))
                        if (piece.name.EndsWith("(Clone)") && !tag.Value.Contains(piece.transform.position.y))
                        {
                            tag.Value.Add(piece.transform.position.y);
                            if (tag.Key == "Walls") bodies.Add(piece.name);
                        }
            }
        }
        Watch(9f);
        Play.Player.SendMessage("HandleControls");
        Watch(12f);

        // Over 9 seconds before the start and 12 after, the n-th new wall sits at 19.2 * n (the
        // fourth at 76.8). The first three are StartPattern pieces and later ones are Pattern0 to
        // Pattern2, with Glow and Stroke at the same heights.
        Assert.True(bodies.Count >= 6);
        for (int i = 0; i < bodies.Count; i++)
        {
            Assert.Equal(19.2f * (i + 1), heights["Walls"][i], 0.01f);
            Assert.Matches(i < 3 ? "^StartPattern" : "^Pattern[0-2]\\(", bodies[i]);
        }
        Assert.Equal(heights["Walls"], heights["Glow"]);
        Assert.Equal(heights["Walls"], heights["Stroke"]);
        Assert.Equal(builder.GlowView.childCount, Play.App.view.glowView.sr.Length);
    }

    [Fact]
    public void PiecesMoreThan30FromThePlayerAreRemoved()
    {
        Play.Begin();
        var player = Play.Player;
        // Parked at 38.4 with no speed, the player keeps the five pieces there for 8 seconds;
        // moved to 500, all five are removed within 7.5 seconds.
        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        player.transform.position = new Vector3(0f, 38.4f, 0f);
        var first = Play.Tagged("Walls").Concat(Play.Tagged("Glow")).Concat(Play.Tagged("Stroke")).ToArray();
        Assert.Equal(5, first.Length);

        Play.RunGame(8f);
        Assert.All(first, piece => Assert.True(piece != null));

        player.transform.position = new Vector3(0f, 500f, 0f);
        Play.RunGame(7.5f);
        Assert.All(first, piece => Assert.True(piece == null));
    }

    [Fact]
    public void LaserLineAppearsAndKeepsItsLineOnItsWanderingPoints()
    {
        var app = Play.Begin();
        Play.RunGame(30.5f);
        var line = Assert.Single(Play.Named("LaserLine(Clone)"));
        Assert.Same(app.view.gameLevelBuildier.transform, line.transform.parent);
        var points = line.GetComponent<PointToConnect>().points;
        Assert.Same(line.transform, points[0].transform.parent);
        Vector3 before = points[0].transform.position;
        Vector2 velocity = points[0].GetComponent<Rigidbody2D>().velocity;

        // Half a second later the first point has moved and changed velocity, the second drifts at
        // 0.01 to 0.5, and the renderer's two positions follow the points.
        Play.RunGame(0.5f);

        Assert.NotEqual(before, points[0].transform.position);
        Assert.NotEqual(velocity, points[0].GetComponent<Rigidbody2D>().velocity);
        Assert.InRange(((Vector3)points[1].GetComponent<Rigidbody2D>().velocity).magnitude, 0.01f, 0.5f);
        var renderer = line.GetComponent<LineRenderer>();
        Assert.Equal(points[0].transform.position, renderer.positions[0]);
        Assert.Equal(points[1].transform.position, renderer.positions[1]);
    }

    [Fact]
    public void TouchingADiscordPieceStartsTheLensEffect()
    {
        Play.Begin();
        Play.Climb("DiscortEffectIgnitor");
        Host.Trigger(Play.Player, "DiscortEffectIgnitor");
        Assert.Equal("lensAberrations", Camera.main.GetComponent<Animator>().state);
    }

    [Fact]
    public void ColourShiftsEvery20SecondsToTheNextAndRoundTheList()
    {
        var app = Play.Begin();
        var controller = app.controller;
        // 21.2 game seconds pass the first 20-second shift with time to finish blending.
        // colorList[1] then colours the glow material, star tint, star emission at double, top
        // spikes at alpha 0.85, camera view material at 0.35 and level label.
        Play.RunGame(21.2f);

        Color next = controller.colorList[1];
        Play.Same(next, controller.smoothLerpColor);
        Play.Same(next, controller.glowMaterial.color);
        Play.Same(next, app.view.playerView.tr.startColor);
        Play.Same(next, controller.starParticle.colors["_TintColor"]);
        Play.Same(next * 2, controller.starPrefabMaterial.colors["_EmissionColor"]);
        Play.Same(new Color(next.r, next.g, next.b, 0.85f), controller.topSpikes.GetComponent<SpriteRenderer>().color);
        Play.Same(new Color(next.r, next.g, next.b, 0.35f), app.view.cameraView.sr.material.color);
        Play.Same(next, app.view.InfoCanvasView.levelLabel.color);

        // By 81.2 seconds four shifts have passed; landing back on colorList[0] means the index
        // wraps to the list's start, with no errors logged.
        Play.RunGame(60f);
        Play.Same(controller.colorList[0], controller.smoothLerpColor);
        Assert.Empty(Host.Errors);
    }
}
