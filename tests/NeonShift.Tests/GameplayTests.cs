/*
 * Drives GameScene and the scenes around it through the Play helpers and checks the resulting
 * gameplay, from starting the run to death, scoring, saved levels, sound and scene changes. Every
 * test starts with Play.Load, Play.Begin or Play.Launch, which reset the host and load a scene. It
 * then advances time by frames, by Host.Run seconds or by game seconds through Play.RunGame.
 * Results are read through the NeonShiftApplication, found objects and PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameplayTests
{
    static Rigidbody2D Body(GameObject go) => go.GetComponent<Rigidbody2D>();

    /// <summary>
    /// Returns what each of count star contacts adds to model.points, e.g. {100, 100} for two stars
    /// opening a combo; a frame runs between stars.
    /// </summary>
    static List<int> CollectStars(int count)
    {
        var gains = new List<int>();
        for (int i = 0; i < count; i++)
        {
            int before = Play.App.model.points;
            Host.Trigger(Play.Player, "Stars");
            gains.Add(Play.App.model.points - before);
            Host.Frame();
        }
        return gains;
    }

    [Fact]
    public void StartButtonBeginsTheRunAndTheCameraSpeedsUp()
    {
        Play.Load(1);
        Play.RunGame(2f);
        var app = Play.App;
        // Before the start both the camera and the player already climb at 4.8 units per second.
        Assert.Equal(4.8f, Body(Camera.main.gameObject).velocity.y, 3);
        Assert.Equal(4.8f, Body(Play.Player).velocity.y, 3);

        // HandleControls starts the run, hides the start menu's third child and sets the player's
        // upward speed to playerThrust * 0.02.
        Play.Player.SendMessage("HandleControls");

        Assert.True(app.model.gameStarted);
        Assert.False(app.view.canvasStartMenuView.transform.GetChild(2).gameObject.activeSelf);
        Assert.Equal(app.controller.playerThrust * 0.02f, Body(Play.Player).velocity.y, 3);
        Play.RunGame(10f);
        // The camera then speeds up as 3.8 + 0.17 * Time.timeSinceLevelLoad, checked to one
        // decimal: after about 12 game seconds that is 3.8 + 0.17 * 12 = 5.84.
        Assert.Equal(3.8f + 0.17f * Time.timeSinceLevelLoad, Body(Camera.main.gameObject).velocity.y, 1);
        Host.Trigger(Play.Player, "Stars");
        Host.Frame();
        Assert.Equal("100", GameObject.Find("PointsText").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void EachTapShiftsTheOtherWayAndLeavesABubble()
    {
        var app = Play.Begin();
        Play.RunGame(5f);
        var bubbles = GameObject.Find("Effects").transform;

        // Space turns the player left: ChangeDirection goes false, with a leftward speed between 8
        // and 9.6.
        Host.PressKey(KeyCode.Space);
        Host.Frame();
        Assert.False(app.model.ChangeDirection);
        Assert.True(Body(Play.Player).velocity.x < -1f);
        Assert.InRange(((Vector3)Body(Play.Player).velocity).magnitude, 8f, 9.6f);
        // The tap leaves one Bubble under Effects, tinted with the current smoothLerpColor; 1.4
        // game seconds after the second tap all bubbles are gone.
        var bubble = Assert.Single(Play.Tagged("Bubble"));
        Assert.Same(bubbles, bubble.transform.parent);
        Play.Same(app.controller.smoothLerpColor, bubble.GetComponent<SpriteRenderer>().color);

        Host.Touch();
        Host.Frame();
        Assert.True(app.model.ChangeDirection);
        Assert.True(Body(Play.Player).velocity.x > 1f);
        Play.RunGame(1.4f);
        Assert.Empty(Play.Tagged("Bubble"));
    }

    [Fact]
    public void SkinOneShowsTheArrowUntilTheStartThenTheSkinFlippedByDirection()
    {
        Play.Load(1, ("current_skin", 1));
        var sprite = Play.Player.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>();
        // Saved skin 1 shows arrowToUp until the run starts, then ArrowSkin, which is flipped on X
        // once Space turns the player left.
        Assert.Equal("arrowToUp", sprite.sprite.name);

        Play.Player.SendMessage("HandleControls");
        Host.Frame();
        Assert.Equal("ArrowSkin", sprite.sprite.name);
        Assert.False(sprite.flipX);
        Host.PressKey(KeyCode.Space);
        Host.Frame();
        Assert.True(sprite.flipX);
    }

    [Fact]
    public void StarsScoreByTheComboCountBeforeThem()
    {
        var app = Play.Begin();
        var expected = new List<int>();
        // Expected gains for 23 stars in one combo: 7 at 100, 7 at 200, 7 at 400, then 600; e.g.
        // the 15th star, with 14 before it, scores 400.
        foreach (var (count, points) in new[] { (7, 100), (7, 200), (7, 400), (2, 600) })
            for (int i = 0; i < count; i++) expected.Add(points);

        Assert.Equal(expected, CollectStars(23));
        Assert.True(app.view.comboSequence.leftComboParticleSystem.enableEmission);
        Assert.InRange(app.view.comboSequence.comboTimeBar.rectTransform.sizeDelta.x, 700f, 800f);

        // 1.1 game seconds without a star lapse the combo: starCounter returns to 0, emission
        // stops and the next star scores 100 again.
        Play.RunGame(1.1f);
        Assert.Equal(0, app.view.comboSequence.starCounter);
        Assert.False(app.view.comboSequence.leftComboParticleSystem.enableEmission);
        Assert.Equal(new List<int> { 100 }, CollectStars(1));
    }

    [Theory]
    [InlineData(false, 6, 1)]
    [InlineData(false, 12, 2)]
    [InlineData(true, 12, 0)]
    [InlineData(true, 18, 1)]
    public void ComboTextShowsEverySixthStarOrEighteenthWithTheMagnet(bool magnet, int stars, int texts)
    {
        var app = Play.Begin();
        // CallPowerUpEffect(0) starts the magnet, which spaces ComboEffect texts to every
        // eighteenth star instead of every sixth, so 12 stars give none.
        if (magnet) app.controller.CallPowerUpEffect(0);
        CollectStars(stars);
        Assert.Equal(texts, Play.Tagged("ComboEffect").Length);
    }

    [Fact]
    public void EachComboTextShowsOnceBeforeAnyRepeats()
    {
        var app = Play.Begin();
        var camera = Camera.main.transform;
        var shown = new List<string>();
        for (int i = 0; i < 12; i++)
        {
            app.view.effectsView.ShowComboText();
            shown.Add(camera.GetChild(camera.childCount - 1).name);
        }
        var texts = new HashSet<string> { "ComboText1(Clone)", "ComboText2(Clone)", "ComboText3(Clone)" };
        // Shows 1–3, 4–6, 7–9 and 10–12, each taken as the camera's newest child, must each hold
        // all three texts, so none repeats before the others have appeared.
        for (int cycle = 0; cycle < 12; cycle += 3)
            Assert.True(texts.SetEquals(shown.GetRange(cycle, 3)), string.Join(" ", shown));
    }

    [Fact]
    public void AStarPulsesTheCounterAndGoesAfterAFewTenths()
    {
        Play.Begin();
        var star = Play.Tagged("Stars")[0];
        var counter = GameObject.Find("PointCounter").transform;
        Host.Trigger(Play.Player, "Stars");
        Assert.True(star.GetComponent<Animator>().enabled);
        // The counter pulses to 0.09 on the star, with no frame run, and eases to 0.08 within 0.1
        // game seconds; by 0.5 seconds the star (== null once destroyed) and the
        // PointCounter(Clone) copy are gone.
        Assert.Equal(0.09f, counter.localScale.x);
        Play.RunGame(0.1f);
        Assert.Equal(0.08f, counter.localScale.x);
        Assert.True(Play.Named("PointCounter(Clone)")[0].GetComponent<Animator>().enabled);
        Play.RunGame(0.4f);
        Assert.True(star == null);
        Assert.Empty(Play.Named("PointCounter(Clone)"));
    }

    [Theory]
    [InlineData("collide", "Walls")]
    [InlineData("collide", "MainCamera")]
    [InlineData("trigger", "FallingObstacle")]
    public void ContactEndsTheRun(string contact, string tag)
    {
        // Launched from the menu so the AudioManager music exists; after 6.2 game seconds of play
        // its pitch is above 1.
        var app = Play.Launch();
        var player = Play.Player;
        player.SendMessage("HandleControls");
        Play.RunGame(6.2f);
        Host.Trigger(player, "Stars");
        // The star adds 100 to the run, so with 1000 saved, death must leave allPoints at 1100.
        PlayerPrefs.SetInt("allPoints", 1000);
        var music = GameObject.Find("AudioManager").GetComponent<AudioSource>();
        Assert.True(music.pitch > 1f);

        if (contact == "collide") Host.Collide(player, tag); else Host.Trigger(player, tag);

        Assert.False(app.model.isAlive);
        Assert.False(player.activeSelf);
        Assert.Null(app.controller.crash.transform.parent);
        Assert.All(app.controller.crash.GetComponentsInChildren<Rigidbody2D>(), debris => Assert.NotEqual(Vector2.zero, debris.velocity));
        Assert.True(app.controller.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("played_games"));
        Assert.Equal(1100, PlayerPrefs.GetInt("allPoints"));
        Assert.True(music.GetComponent<Animator>().bools["end"]);
        // 2.1 game seconds later the end panel appears, the camera has stopped and the music pitch
        // has eased to about 0.7.
        Play.RunGame(2.1f);
        Assert.Equal("panelAppear", app.view.canvasView.GetComponent<Animator>().state);
        Assert.Equal(0f, Body(Camera.main.gameObject).velocity.y);
        Assert.InRange(music.pitch, 0.69f, 0.71f);
    }

    /// <summary>
    /// Rows give saved stars, run points, then each value the end counter shows; 0 + 12500 climbs
    /// by 1000 to 11000, then lands on 12500 exactly.
    /// </summary>
    [Theory]
    [InlineData(500, 250, new[] { 500, 600, 750 })]
    [InlineData(0, 12500, new[] { 0, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 11000, 12500 })]
    public void TallyAddsTheRunToTheStarsAndCountsUpToTheExactSum(int saved, int points, int[] shown)
    {
        var app = Play.Begin();
        PlayerPrefs.SetInt("allStars", saved);
        app.model.points = points;
        Host.Collide(Play.Player, "Walls");
        var text = app.view.canvasView.endPointCounterText;
        var seen = new List<int>();

        // StartPointAdding saves the new allStars at once; the 20 frames after it only move the
        // shown number, and only changes in it are recorded.
        GameObject.Find("Canvas").SendMessage("StartPointAdding");
        Assert.Equal(saved + points, PlayerPrefs.GetInt("allStars"));
        for (int i = 0; i < 20; i++)
        {
            Host.Frame();
            if (seen.Count == 0 || seen[seen.Count - 1] != int.Parse(text.text)) seen.Add(int.Parse(text.text));
        }
        Assert.Equal(shown, seen);
    }

    /// <summary>
    /// Rows give the saved level and points, the run points, then the level and points saved
    /// afterwards. They fit a limit of max(level, 1) * 10000: level 2 with 15000 gains 8000 to
    /// reach 23000, past 20000, so level 3 keeps 3000. Level 0 is saved as at least 1.
    /// </summary>
    [Theory]
    [InlineData(0, 0, 700, 1, 700)]
    [InlineData(2, 15000, 8000, 3, 3000)]
    [InlineData(2, 1000, 500, 2, 1500)]
    [InlineData(0, 0, 10500, 2, 500)]
    public void DeathSavesTheLevelCarryingPointsPastItsLimit(int level, int saved, int points, int newLevel, int newPoints)
    {
        Play.Load(1, ("current_level", level), ("current_level_points", saved));
        var info = Play.App.view.InfoCanvasView;
        Assert.Equal("LEVEL " + level, info.levelLabel.text);
        // Percentage of that limit, e.g. 15000 / 100 / 2 = 75%.
        Assert.Equal(saved / 100 / System.Math.Max(level, 1) + "%", info.percenteageLabel.text);
        Assert.Equal(saved / 100, info.levelProgressBar.value);

        Play.Player.SendMessage("HandleControls");
        Play.App.model.points = points;
        Host.Collide(Play.Player, "Walls");
        Play.RunGame(1.1f);

        Assert.Equal(newLevel, PlayerPrefs.GetInt("current_level"));
        Assert.Equal(newPoints, PlayerPrefs.GetInt("current_level_points"));
        Assert.True(info.progressPanel.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void SettingsPanelAndSoundToggle()
    {
        var app = Play.Launch();
        var controller = GameObject.Find("Controller");
        var music = GameObject.Find("AudioManager").GetComponent<AudioSource>();
        var listener = Camera.main.GetComponent<AudioListener>();
        // With no audioState saved, sound starts off: audioOff icon and listener disabled.
        Assert.Equal("audioOff", app.controller.audioControlsImage.sprite.name);
        Assert.False(listener.enabled);

        controller.SendMessage("ShowSettingsPanel");
        Assert.True(app.controller.settingsPanel.activeSelf);
        Assert.Equal("showSettingsScreen", app.controller.settingsPanel.GetComponent<Animator>().state);
        // Each AudioControls flips the saved audioState and, after a frame, the icon, listener and
        // music source together.
        controller.SendMessage("AudioControls");
        Host.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("audioState"));
        Assert.Equal("audioOn", app.controller.audioControlsImage.sprite.name);
        Assert.True(listener.enabled && music.enabled);
        controller.SendMessage("AudioControls");
        Host.Frame();
        Assert.Equal(0, PlayerPrefs.GetInt("audioState"));
        Assert.False(listener.enabled || music.enabled);
        controller.SendMessage("ExitSettingsPanel");
        Assert.Equal("exitSettingsScreen", app.controller.settingsPanel.GetComponent<Animator>().state);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void SavedStatesSetSoundAndTheFpsCounterAtStart(int state, bool on)
    {
        // One saved value drives both sound and the FPS counter, detected as a GUI label ending in
        // " fps)".
        Play.Load(1, ("audioState", state), ("fpsCounter_state", state));
        Host.Run(0.1f);
        Assert.Equal(on, Camera.main.GetComponent<AudioListener>().enabled);
        Assert.Equal(on ? "audioOn" : "audioOff", Play.App.controller.audioControlsImage.sprite.name);
        Assert.Equal(on, new List<string>(Host.GuiLabels).Exists(label => label.EndsWith(" fps)")));
    }

    [Fact]
    public void SceneMovesKeepTheMusic()
    {
        Play.Launch();
        var music = GameObject.Find("AudioManager");
        var scenes = new List<string>();
        // Sends the method to the found target, or presses Escape, runs 0.1 seconds, records the
        // active scene and checks that the AudioManager is the same object, so the music survives
        // each move.
        void Do(string target, string method)
        {
            var go = GameObject.Find(target);
            if (method == "Escape") Host.PressKey(KeyCode.Escape); else go.SendMessage(method);
            Host.Run(0.1f);
            scenes.Add(SceneManager.GetActiveScene().name);
            Assert.Same(music, GameObject.Find("AudioManager"));
        }
        var firstPlayer = Play.Player;
        Do("Controller", "ReloadLevel");
        Assert.True(firstPlayer == null);
        Do("Controller", "LoadNeonShop");
        Do("Controler", "Escape");
        Do("Controller", "LoadNeonShop");
        Do("Controler", "BackButton");
        Do("Controller", "LoadWeekChellange");
        Assert.Equal(new[] { "GameScene", "NeonShop", "GameScene", "NeonShop", "GameScene", "WeekChallenge" }, scenes);
    }
}
