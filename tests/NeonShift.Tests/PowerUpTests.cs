/*
 * Tests the four power-ups, whose timer objects Timers names by label: where pickup spots open,
 * how a pickup starts its effect and a timer, how timers slide and refill, and what each effect
 * does. Play.PowerUp climbs to a spot and forces its label, and Host.Trigger with the PowerUp tag
 * then collects it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PowerUpTests
{
    static readonly string[] Timers = { "StellarMagnetPowerUp", "StarMultiplierPowerUp", "NeoProtectorPowerUp", "ShootingStarsPowerUp" };

    /// <summary>
    /// The timer's fill image; its fillAmount falls as the timer runs.
    /// </summary>
    static Image Fill(int label) => GameObject.Find(Timers[label]).transform.GetChild(0).GetComponent<Image>();

    [Fact]
    public void RandomPatternsOpenAPowerUpSpotThreeTimesInSevenWithOneOfFourLabels()
    {
        var app = Play.Begin();
        var seen = new Dictionary<GameObject, bool>();
        var labels = new HashSet<Sprite>();
        // Climbs 600 patterns, a frame each. It records whether each new spot on a Stroke piece
        // was open when first seen, and every label sprite shown on a PowerUp.
        for (int i = 0; i < 600; i++)
        {
            Camera.main.transform.position += new Vector3(0f, 19.2f, 0f);
            Play.Player.transform.position = Camera.main.transform.position;
            Host.Frame();
            foreach (GameObject stroke in Play.Tagged("Stroke"))
                if (stroke.transform.Find("PotentialPowerupPlace") is Transform place && !seen.ContainsKey(stroke))
                    seen[stroke] = place.gameObject.activeSelf;
            foreach (GameObject powerUp in Play.Tagged("PowerUp"))
                if (powerUp.GetComponent<SpriteRenderer>().sprite is Sprite label) labels.Add(label);
        }

        float open = 0;
        foreach (bool active in seen.Values) if (active) open++;
        // Over at least 500 spots the open share must bracket 3/7 ≈ 0.43, and all four labels must
        // appear.
        Assert.True(seen.Count >= 500);
        Assert.InRange(open / seen.Count, 0.37f, 0.49f);
        Assert.Equal(4, labels.Count);
    }

    [Fact]
    public void PickupStartsItsEffectAndATimerThatEndsItAfterFifteenSeconds()
    {
        var app = Play.Begin();
        GameObject powerUp = Play.PowerUp(0);

        Host.Trigger(Play.Player, "PowerUp");

        // The spot plays powerUpEndLife and is gone within 1.1 game seconds; the magnet still
        // holds at 14.7 seconds, ends by 15.2 and its timer goes by 15.8.
        Assert.Equal("powerUpEndLife", powerUp.GetComponent<Animator>().state);
        Assert.True(app.model.isMagnetPowerUpActive);
        var timer = GameObject.Find("StellarMagnetPowerUp");
        Assert.Same(app.view.powerUpsView.transform, timer.transform.parent);
        Play.RunGame(1.1f);
        Assert.True(powerUp == null);

        Play.RunGame(13.6f);
        Assert.True(app.model.isMagnetPowerUpActive);
        Play.RunGame(0.5f);
        Assert.False(app.model.isMagnetPowerUpActive);
        Play.RunGame(0.6f);
        Assert.True(timer == null);
    }

    [Fact]
    public void WhenATimerGoesThoseAfterItMoveOneSlotLeft()
    {
        Play.Begin();
        Play.PowerUp(1);
        Host.Trigger(Play.Player, "PowerUp");
        Play.RunGame(5f);
        Play.PowerUp(0);
        Host.Trigger(Play.Player, "PowerUp");
        Host.Frame();
        // Picked up second, the magnet timer sits in slot two at x 150; once the multiplier ends,
        // it moves to slot one at x 60.
        Assert.Equal(150f, GameObject.Find(Timers[0]).GetComponent<RectTransform>().anchoredPosition.x);

        Play.RunGame(10.8f);

        Assert.Null(GameObject.Find(Timers[1]));
        Assert.Equal(60f, GameObject.Find(Timers[0]).GetComponent<RectTransform>().anchoredPosition.x);

        // Same order with a 2-second gap; the still-running magnet timer again ends in slot one.
        Play.PowerUp(1);
        Host.Trigger(Play.Player, "PowerUp");
        Play.RunGame(2f);
        Play.PowerUp(0);
        Host.Trigger(Play.Player, "PowerUp");
        Play.RunGame(13.6f);

        Assert.Null(GameObject.Find(Timers[1]));
        Assert.Equal(60f, GameObject.Find(Timers[0]).GetComponent<RectTransform>().anchoredPosition.x);
    }

    [Fact]
    public void TheSamePowerUpAgainRefillsItsTimerOrOnceEndedStartsANewOne()
    {
        var app = Play.Begin();
        Play.PowerUp(1);
        Host.Trigger(Play.Player, "PowerUp");
        Play.RunGame(6f);
        // The fill empties over about 15 seconds, so after 6 seconds it is near 1 - 6/15 = 0.6.
        Assert.True(Fill(1).fillAmount < 0.7f);

        Play.PowerUp(1);
        Host.Trigger(Play.Player, "PowerUp");

        // A second pickup of a running power-up refills its timer instead of adding one.
        Assert.Equal(1f, Fill(1).fillAmount);
        Assert.Equal(1, app.view.powerUpsView.transform.childCount);

        // A near-empty fill ends the timer within a frame; the next pickup starts a fresh one,
        // about 1 - 1/15 ≈ 0.93 full a second later.
        Fill(1).fillAmount = 0.001f;
        Host.Frame();
        Play.PowerUp(1);
        Host.Trigger(Play.Player, "PowerUp");
        Play.RunGame(1f);

        Assert.True(app.model.isStarMultiplierPowerUpActive);
        Assert.True(Fill(1).fillAmount > 0.9f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MultiplierDoublesEachStar()
    {
        var app = Play.Begin();
        Play.PowerUp(1);
        Host.Trigger(Play.Player, "PowerUp");
        // Under the multiplier one star scores 200 rather than the base 100.
        Host.Trigger(Play.Player, "Stars");
        Assert.Equal(200, app.model.points);
    }

    [Fact]
    public void ProtectorShieldsFromWallsThenGoes()
    {
        var app = Play.Begin();
        Play.PowerUp(2);
        // Two contacts, yet only one shield Animator ends up as the player's child.
        Host.Trigger(Play.Player, "PowerUp");
        Host.Trigger(Play.Player, "PowerUp");
        Host.Frame();

        var collider = Play.Player.GetComponent<PolygonCollider2D>();
        Assert.Same(app.controller.bouncePhysicsMaterial, collider.sharedMaterial);
        var shield = GameObject.Find("neoProtector(Clone)");
        Assert.Same(Play.Player.transform, Assert.Single(Play.Player.GetComponentsInChildren<Animator>()).transform.parent);
        // Wall and obstacle contacts leave the player alive. The shield starts ending at 12.5
        // seconds and is gone by 15.1, and the bounce material is cleared.
        Host.Collide(Play.Player, "Walls");
        Host.Trigger(Play.Player, "FallingObstacle");
        Assert.True(app.model.isAlive);

        Play.RunGame(12.5f);
        Assert.Equal("neoProtectorEnd", shield.GetComponent<Animator>().state);
        Play.RunGame(2.6f);
        Assert.True(shield == null);
        Assert.Null(collider.sharedMaterial);
    }

    [Fact]
    public void ShootingStarsRainWhileTheyLastWithTheMusicFadedUp()
    {
        // Launched from the menu for the music; the pickup starts the lens effect and fades the
        // music.
        var app = Play.Launch();
        Play.Player.SendMessage("HandleControls");
        var music = GameObject.Find("AudioManager").GetComponent<Animator>();
        Play.PowerUp(3);
        Host.Trigger(Play.Player, "PowerUp");

        Assert.Equal("lensAberrations", Camera.main.GetComponent<Animator>().state);
        Assert.Equal("audioFade", music.state);
        // About 10 stars fall in 4.5 seconds; by 15.5 seconds the music fades back and no more
        // stars are added.
        Play.RunGame(4.5f);
        int rain = app.view.starView.transform.childCount;
        Assert.InRange(rain, 10, 11);

        Play.RunGame(11f);
        Assert.Equal("audioDeFade", music.state);
        rain = app.view.starView.transform.childCount;
        Play.RunGame(2f);
        Assert.Equal(rain, app.view.starView.transform.childCount);
    }
}
