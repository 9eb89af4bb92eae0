/*
 * Drives the game's menus, ads, sound, leaderboard, social buttons and benchmark scene through
 * scripted steps, asserting on UI state, PlayerPrefs, time scale and a captured log. Each test
 * builds on GameTest, and the constructor routes Engine.Log into the log list so ad and
 * leaderboard calls can be checked by the lines they write. Time moves only through Engine.Step,
 * Engine.Run or wait steps, and Engine.Offline is toggled to make ad loads and sign-in fail.
 */
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using TMPro;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Collects every line written to Engine.Log during one test; xUnit builds a new instance for
    /// each test, so the list starts empty every time.
    /// </summary>
    readonly List<string> log = new List<string>();

    public MenuTests() => Engine.Log = log.Add;

    [Fact]
    public void StartMenuOrbitsFlipsEveryThreeToSixSecondsShowsTheHighScoreAndQuitsOnEscape()
    {
        // Stored before Game() so the start menu's high score text can show 42.
        PlayerPrefs.SetInt("HighScore", 42);
        Game();
        Assert.Equal("42", UI.highScoreTxt.text);
        Transform icon = UI.imagesToRotate[0].transform;
        // angle is the icon's starting position on its orbit; sign and lastFlip track the current
        // direction of rotationSpeed and the time it last changed.
        float angle = Host.Angle(icon.position), sign = Mathf.Sign(UI.rotationSpeed), lastFlip = Time.time;
        var gaps = new List<float>();
        // Over 1200 steps, a flip is counted whenever the sign of rotationSpeed differs from the
        // tracked sign, and the time since the previous flip is recorded.
        for (int i = 0; i < 20 * 60; i++)
        {
            Engine.Step();
            if (Mathf.Sign(UI.rotationSpeed) == sign) continue;
            sign = -sign;
            gaps.Add(Time.time - lastFlip);
            lastFlip = Time.time;
        }
        Assert.NotEqual(angle, Host.Angle(icon.position), 0);
        Assert.True(gaps.Count >= 3);
        // The first gap is skipped because it runs from the loop's start, not from a flip; the
        // 6.05 bound allows a flip to land one step after the six-second mark.
        Assert.All(gaps.Skip(1), g => Assert.InRange(g, 3f, 6.05f));
        Do("escape");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void YesWatchesTheVideoCountsThreeToZeroAndRevivesWithAClearTrack()
    {
        Game();
        // Start, Pause and Home are clicked twice, so the revive path runs after two reloads and
        // not only on the first load.
        for (int reload = 0; reload < 2; reload++)
            foreach (string click in new[] { "click Start", "click Pause", "click Home" }) Do(click);
        Engine.Run(0.2f);
        Die();
        Do("click Yes");
        Assert.Contains("rewarded video shown", log);
        // Right after the video the countdown reads 3, the HUD shows, the death screen hides and
        // no banner may be up.
        Assert.Equal("3", UI.countDownAfterDeath.text);
        Assert.True(GM.HUD.activeSelf && !GM.DeathScreen.activeSelf);
        Assert.False(BannerView.AnyShowing);
        // At 3.5 seconds the count is 0 but the player is still dead; revival must come within the
        // next 0.6 seconds, so the count and the revive delay are checked separately.
        Do("wait 3.5");
        Assert.Equal("0", UI.countDownAfterDeath.text);
        Assert.True(Player.isDead);
        Do("wait 0.6");
        Assert.False(Player.isDead);
        Assert.True(GM.player.GetComponent<MeshRenderer>().enabled);
        // Single() fails unless exactly one NormalObstacle remains, and it must lie 750 to 850
        // units ahead of the player.
        GameObject ring = GameObject.FindGameObjectsWithTag("NormalObstacle").Single();
        Assert.InRange(ring.transform.position.z - PlayerT.position.z, 750f, 850f);
        Assert.False(UI.countDownAfterDeath.enabled);
    }

    [Fact]
    public void NoRemovesTheOfferAndStopsTheCountdown()
    {
        Game();
        Die();
        Do("click No");
        // After No, all four offer elements must be disabled; one OR makes any element still
        // enabled fail the test.
        Assert.False(UI.yesBtn.enabled || UI.noBtn.enabled || UI.adTxt.enabled || UI.countDownText.enabled);
        Do("wait 2");
        // Two seconds after No the text must read 8, and only Restart and Home stay clickable, in
        // that order.
        Assert.Equal("8", UI.countDownText.text);
        Assert.Equal(new[] { "Restart", "Home" }, Host.Clickable().Select(b => b.name));
    }

    [Fact]
    public void RestartStoresTheHighScoreAndStartsARunInTheReloadedScene()
    {
        Game();
        GameObject music = GameObject.FindGameObjectWithTag("BG");
        Die();
        // The score is set after death and before Restart, so the stored 7 must come from the
        // Restart path.
        GM.Score = 7;
        Do("click Restart");
        Assert.Equal(7, PlayerPrefs.GetInt("HighScore"));
        // After the reload the Restart flag reads No, and the new scene goes straight into a live
        // run with the start menu hidden.
        Assert.Equal("No", PlayerPrefs.GetString("Restart"));
        Assert.True(GM.HUD.activeSelf && !GM.startMenu.activeSelf && Player.startGame && !Player.isDead);
        Assert.Equal(7, GM.highScore);
        // Assert.Same on Single() requires the original BG object to outlive the reload with no
        // duplicate, and its music must still be playing.
        Assert.Same(music, GameObject.FindGameObjectsWithTag("BG").Single());
        Assert.True(music.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void HomeFromPauseUnfreezesTimeAndReturnsToTheStartMenu()
    {
        Game();
        Do("click Start");
        GM.Score = 3;
        Do("click Pause");
        Do("click Home");
        // Home from pause must put timeScale back to 1 and store the score of 3.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(3, PlayerPrefs.GetInt("HighScore"));
        Assert.True(GM.startMenu.activeSelf && !GM.HUD.activeSelf && !Player.startGame);
        // Exactly one BG object and one PlayerGames may exist after returning home, so going home
        // leaves no duplicates of them.
        Assert.Single(GameObject.FindGameObjectsWithTag("BG"));
        Assert.Single(Object.FindObjectsOfType<PlayerGames>());
    }

    [Fact]
    public void PauseButtonEscapeAndLeavingPauseALiveRunAndContinueResumes()
    {
        Game();
        // Leaving before a run starts must not open the pause menu; the same holds after death at
        // the end.
        Do("leave");
        Assert.False(GM.pauseMenu.activeSelf);
        Do("click Start");
        // Each of the three ways to pause is checked in turn: time scale 0, pause menu shown, HUD
        // hidden, and the player's z unchanged across a one-second wait.
        foreach (string pause in new[] { "click Pause", "escape", "leave" })
        {
            Do(pause);
            Assert.Equal(0f, Time.timeScale);
            Assert.True(GM.pauseMenu.activeSelf && !GM.HUD.activeSelf);
            float z = PlayerT.position.z;
            Do("wait 1");
            Assert.Equal(z, PlayerT.position.z);
            Do("click Continue");
            Assert.Equal(1f, Time.timeScale);
            Do("wait 0.4");
            Assert.True(!GM.pauseMenu.activeSelf && GM.HUD.activeSelf);
            // After Continue and 0.4 seconds the player must be more than 50 units further on, so
            // movement has resumed.
            Assert.True(PlayerT.position.z > z + 50);
        }
        Die();
        Do("leave");
        Assert.False(GM.pauseMenu.activeSelf);
    }

    [Fact]
    public void SoundButtonsSwapSpritesAndMuteThePlayerAndTheMusicAcrossReloads()
    {
        Game();
        AudioSource music = GM.bgMusicObj.GetComponent<AudioSource>();
        // The first click mutes the music, pickup and death sounds and gives both sound buttons
        // the soundOff sprite.
        Do("click Sound");
        Assert.Equal(UI.soundOff, UI.soundBtn.image.sprite);
        Assert.Equal(UI.soundOff, UI.soundBtnInPause.image.sprite);
        Assert.True(music.mute && Player.pickUpSOund.mute && Player.deathSound.mute);
        Do("click Start");
        Do("click Pause");
        Do("click Sound");
        Assert.Equal(UI.soundOn, UI.soundBtn.image.sprite);
        Assert.False(music.mute || Player.pickUpSOund.mute);
        // Muting again and then going home checks that the muted state and the soundOff sprite
        // carry across the reload.
        Do("click Sound");
        Do("click Home");
        Assert.True(music.mute && Player.pickUpSOund.mute && Player.deathSound.mute);
        Assert.Equal(UI.soundOff, UI.soundBtn.image.sprite);
    }

    [Fact]
    public void CreditsShowABannerAndSupportUsShowsAVideoThenAnInterstitial()
    {
        Game();
        Do("click Credits");
        // The banner shows at once on Credits; the start menu hides only after the 0.6-second
        // wait.
        Assert.True(BannerView.AnyShowing && GM.creditsMenu.activeSelf);
        Do("wait 0.6");
        Assert.False(GM.startMenu.activeSelf);
        var ads = GM.adsScript;
        Do("click SupportUs");
        Assert.Contains("rewarded video shown", log);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GM.HUD.activeSelf || UI.countDownAfterDeath.enabled);
        // The video must be loaded again after being shown; Get reads the rewardBasedVideoAd field
        // by name to check it.
        Assert.True(Get<RewardBasedVideoAd>(ads, "rewardBasedVideoAd").IsLoaded());
        // Once offline, the next SupportUs still shows the video already loaded, but its reload
        // fails, so the third click has no video and falls back to an interstitial, leaving
        // exactly two videos in the log.
        Engine.Offline = true;
        Do("click SupportUs");
        Assert.False(Get<RewardBasedVideoAd>(ads, "rewardBasedVideoAd").IsLoaded());
        Assert.DoesNotContain("interstitial ad shown", log);
        Do("click SupportUs");
        Assert.Contains("interstitial ad shown", log);
        Assert.Equal(2, log.Count(l => l == "rewarded video shown"));
        Do("click Back");
        // Back hides the banner at once; the menus swap only after 0.6 seconds.
        Assert.False(BannerView.AnyShowing);
        Do("wait 0.6");
        Assert.True(GM.startMenu.activeSelf && !GM.creditsMenu.activeSelf);
    }

    [Fact]
    public void FailedAdLoadsRetryAfterTwoAndThreeSeconds()
    {
        Game();
        // Loads fail during the first 1.5 offline seconds; back online, the interstitial has
        // loaded by 2.5 seconds while the video has not, and the video has loaded by 3.5 seconds.
        Engine.Offline = true;
        Do("wait 1.5");
        Engine.Offline = false;
        var ads = GM.adsScript;
        Do("wait 1");
        Assert.True(Get<InterstitialAd>(ads, "interstitialAd").IsLoaded());
        Assert.Equal(1, InterstitialAd.Held);
        Assert.False(Get<RewardBasedVideoAd>(ads, "rewardBasedVideoAd").IsLoaded());
        Do("wait 1");
        Assert.True(Get<RewardBasedVideoAd>(ads, "rewardBasedVideoAd").IsLoaded());
    }

    [Fact]
    public void OfflineAdsAndSignInShowTheirMessagesForFourSeconds()
    {
        Game();
        // Each offline message must show and then revert after 4.1 seconds: the ad button is
        // disabled, then enabled again, and the leaderboard and death-screen messages are cleared
        // to empty.
        Engine.Offline = true;
        Do("wait 0.1");
        Do("click Credits");
        Do("click SupportUs");
        Assert.StartsWith("No ads at the moment", GM.addMessageOnCreditScreen.text);
        Assert.False(GM.adBtn.interactable);
        Do("wait 4.1");
        Assert.Equal("Support us", GM.addMessageOnCreditScreen.text);
        Assert.True(GM.adBtn.interactable);
        Do("click Back");
        Do("wait 0.6");
        Do("click LeaderBoard");
        Do("click Show");
        Assert.StartsWith("Something is wrong", GM.leaderBoardMessages.text);
        Do("wait 4.1");
        Assert.Equal("", GM.leaderBoardMessages.text);
        Do("click Back");
        Do("wait 0.6");
        Die();
        Do("click Yes");
        Assert.StartsWith("No ads at the moment", GM.addMessageOnDeathScreen.text);
        // With no video to show, Yes leaves the player dead on the death screen.
        Assert.True(Player.isDead && GM.DeathScreen.activeSelf);
        Do("wait 4.1");
        Assert.Equal("", GM.addMessageOnDeathScreen.text);
    }

    [Fact]
    public void LeaderboardSignsInFirstThenShowsTheBoardAndUploadsTheHighScore()
    {
        PlayerPrefs.SetInt("HighScore", 31);
        Game();
        Do("click LeaderBoard");
        Do("wait 0.6");
        Assert.True(GM.leaderBoardMenu.activeSelf && !GM.startMenu.activeSelf);
        // The first Upload only signs in and leaves the message empty; the second uploads the
        // stored 31 under Scenes.LeaderboardId.
        Do("click Upload");
        Assert.True(Social.localUser.authenticated);
        Assert.Equal("", GM.leaderBoardMessages.text);
        Do("click Upload");
        Assert.Equal("Score uploaded successfully!", GM.leaderBoardMessages.text);
        Assert.Equal(31, GooglePlayGames.PlayGamesPlatform.bestScores[Scenes.LeaderboardId]);
        Do("click Show");
        // Show must write a leaderboard line to the log that includes the best score.
        Assert.Contains(log, l => l.StartsWith("leaderboard:") && l.Contains("best 31"));
        Do("wait 4.1");
        Assert.Equal("", GM.leaderBoardMessages.text);
        Do("click Back");
        Do("wait 0.6");
        Assert.True(GM.startMenu.activeSelf && !GM.leaderBoardMenu.activeSelf);
    }

    [Fact]
    public void SocialButtonsOpenPagesAndShareThroughTheChooser()
    {
        Game();
        // The first Facebook click comes before the package is added and the second after it, so
        // the two clicks open different addresses, and all four openings must occur in this order.
        Do("click Facebook");
        AndroidJavaObject.installedPackages.Add("com.facebook.katana");
        Do("click Facebook");
        Do("click YouTube");
        Do("click Rate");
        Assert.Equal(new[] { "https://www.facebook.com/ExampleGameStudio", "fb://page/000000000000000",
            "https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID", "market://details?id=YOUR_ID" }, Application.openedURLs);
        Do("click Share");
        // Share must start exactly one activity, a chooser titled Share Via that wraps a
        // plain-text SEND intent whose subject equals the subject field of ShareAndRate.
        AndroidJavaObject chooser = AndroidJavaObject.startedActivities.Single();
        var send = (AndroidJavaObject)chooser.fields["android.intent.extra.INTENT"];
        Assert.Equal("Share Via", chooser.fields["android.intent.extra.TITLE"]);
        Assert.Equal(("android.intent.action.SEND", "text/plain"), (send.fields["action"], send.fields["type"]));
        Assert.Equal(Get<string>(Object.FindObjectsOfType<ShareAndRate>().Single(), "subject"), send.fields["android.intent.extra.SUBJECT"]);
    }

    [Fact]
    public void BenchmarkSpawnsYellowLabelsWithTextMeshProOrTextMesh()
    {
        // Both spawn types run in turn; the engine is reset and scenes are registered again each
        // time, so the second pass does not count labels from the first.
        foreach (int spawnType in new[] { 0, 1 })
        {
            Engine.Reset(1);
            Scenes.Register();
            Engine.LoadScene("Benchmark03");
            TMPro.Examples.Benchmark03 bench = Object.FindObjectsOfType<TMPro.Examples.Benchmark03>().Single();
            bench.SpawnType = spawnType;
            // SpawnType is set before the first Step; the label count must then equal NumberOfNPC,
            // with yellow "@" text in both branches.
            Engine.Step();
            var yellow = new Color(1, 1, 0, 1);
            if (spawnType == 0)
            {
                TextMeshPro[] labels = Object.FindObjectsOfType<TextMeshPro>();
                Assert.Equal(bench.NumberOfNPC, labels.Length);
                Assert.All(labels, t => Assert.Equal(("@", yellow, 96f), (t.text, t.color, t.fontSize)));
            }
            else
            {
                TextMesh[] labels = Object.FindObjectsOfType<TextMesh>();
                Assert.Equal(bench.NumberOfNPC, labels.Length);
                Assert.All(labels, t => Assert.Equal(("@", yellow, bench.TheFont.material), (t.text, t.color, t.GetComponent<Renderer>().sharedMaterial)));
            }
        }
    }
}
