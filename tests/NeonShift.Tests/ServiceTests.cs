/*
 * Checks how the game deals with outside services: saving the clock at launch through an HTTP
 * proxy pointed at a local port, rewarded and death-time ads, leaderboard reporting, sign-in gated
 * by a saved state, and achievement calls. Launch is the shared setup for the two time tests. The
 * other tests start from Play.Load or Play.Begin and read back PlayerPrefs and the state recorded
 * on Advertisement and Social.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ServiceTests
{
    /// <summary>
    /// Sends all HttpClient traffic through a proxy on the given port and seeds serverTime with the
    /// marker "before", so a test can tell whether launch overwrote it. It also sets the emulation
    /// flag after the menu scene loads but before Host.Run lets any time pass.
    /// </summary>
    static void Launch(int proxyPort, bool emulated = false)
    {
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + proxyPort);
        Host.Reset(1);
        Scenes.Register();
        PlayerPrefs.SetString("serverTime", "before");
        Host.Load(0);
        GameObject.Find("MainMenu").GetComponent<MainMenuController>().useEmulatedTimeDate = emulated;
        Host.Run(0.1f);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LaunchSavesTheServersTimeOrTheEmulatedDate(bool emulated)
    {
        // TimeServer.Start(0) takes a free port, and the listener is stopped in finally so that a
        // failed launch still releases it.
        TcpListener server = TimeServer.Start(0);
        try { Launch(((IPEndPoint)server.LocalEndpoint).Port, emulated); }
        finally { server.Stop(); }

        // The saved string is parsed with the current culture, so it must have been written in
        // that culture's format.
        DateTime saved = DateTime.Parse(PlayerPrefs.GetString("serverTime"), CultureInfo.CurrentCulture);
        DateTime expected = emulated ? new DateTime(2026, 1, 1) : DateTime.Now;
        // A one-minute window absorbs the time between the launch and this check.
        Assert.True(Math.Abs((saved - expected).TotalMinutes) < 1);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void WithNoServerTheOldTimeStaysOrTheEmulatedDateIsSaved(bool emulated)
    {
        // Binding to port 0 and stopping at once yields a port with no listener behind it, so the
        // proxied time request has no server to reach.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();

        Launch(port, emulated);

        // Without a server the "before" marker must survive, while emulation still writes its
        // fixed date in the default ToString format.
        Assert.Equal(emulated ? new DateTime(2026, 1, 1).ToString() : "before", PlayerPrefs.GetString("serverTime"));
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(ShowResult.Finished, 1250)]
    [InlineData(ShowResult.Skipped, 1000)]
    [InlineData(ShowResult.Failed, 1000)]
    public void RewardedVideoPaysStarsOnlyWhenFinished(ShowResult result, int stars)
    {
        Play.Begin();
        PlayerPrefs.SetInt("allStars", 1000);
        Advertisement.result = result;

        GameObject.Find("Controller").SendMessage("ShowRewardedVideo");

        // Exactly one ad, placed as rewardedVideo, must be shown. Stars rise from 1000 to 1250
        // only on Finished and stay at 1000 on Skipped or Failed.
        Assert.Equal("rewardedVideo", Assert.Single(Advertisement.shown));
        Assert.Equal(stars, PlayerPrefs.GetInt("allStars"));
    }

    [Theory]
    [InlineData(4, false)]
    [InlineData(5, true)]
    [InlineData(11, true)]
    public void AnAdShowsOnEverySixthDeath(int gamesBefore, bool ad)
    {
        // The cases put no ad after 4 earlier games and an ad after 5 or 11, which are the sixth
        // and twelfth deaths.
        Play.Begin();
        PlayerPrefs.SetInt("played_games", gamesBefore);
        Host.Collide(Play.Player, "Walls");
        Assert.Equal(ad, Advertisement.shown.Contains("video"));
    }

    [Fact]
    public void DeathReportsTheScoreToTheLeaderboard()
    {
        Play.Begin();
        // The leaderboard holds 50 beforehand, and after one Stars pickup and a wall death the
        // reported score must be 100.
        Social.scores["LEADERBOARD_ID"] = 50;
        Host.Trigger(Play.Player, "Stars");
        Host.Collide(Play.Player, "Walls");
        Assert.Equal(100, Social.scores["LEADERBOARD_ID"]);
    }

    [Theory]
    [InlineData(-1, true)]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void LaunchSignsInWhileGpgsStateAllows(int gpgsState, bool signsIn)
    {
        // A negative case value leaves gpgs_state unset, so both the unset state and 1 sign in
        // while 0 does not. GPGS_username exists only when sign-in did not happen.
        Play.Load(0, gpgsState >= 0 ? new (string, object)[] { ("gpgs_state", gpgsState) } : new (string, object)[0]);
        Assert.Equal(signsIn, Social.localUser.authenticated);
        Assert.Equal(!signsIn, PlayerPrefs.HasKey("GPGS_username"));
    }

    [Fact]
    public void GamesServiceCallsReachTheService()
    {
        // The two increments of 3 and 2 must add up to 5 rather than replace each other, and
        // unlocking records progress of 100.
        Play.Load(1);
        GameObject.Find("GooglePlayGamesUI").SendMessage("ShowLeaderboards");
        GooglePlayGamesScript.ShowAchievementsUI();
        GooglePlayGamesScript.UnlockAchievement("first");
        GooglePlayGamesScript.IncrementAchievement("steps", 3);
        GooglePlayGamesScript.IncrementAchievement("steps", 2);

        Assert.Equal(new[] { "leaderboard", "achievements" }, Social.uiShown);
        Assert.Equal(100.0, Social.progress["first"]);
        Assert.Equal(5.0, Social.progress["steps"]);
    }
}
