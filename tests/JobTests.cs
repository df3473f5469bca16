/*
 * Each test drives the game through scripted commands: scene loads, clicks, presses, collisions,
 * triggers and waits. The checks cover the menu, music, flipping, scoring, pickups, letters,
 * death, revive, ads, saving, scrolling and scene reloads. Results are read from printed lines,
 * the active scene, the objects found, and the score and storage singletons. Times are cumulative
 * within a test, so each wait continues from the previous one.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One test for each thing the game does, played through the start.
public class JobTests : GameTest
{
    [Fact]
    public void StartLoadsTheMenuAndEscapeQuits()
    {
        Play("show", "escape", "show");
        Assert.Equal(1, Printed("scene Menu"));
        Assert.Equal(1, Printed("Application.Quit"));
    }

    [Fact]
    public void MenuShowsHighscoreSwitchesSettingsAndStartsTheGame()
    {
        Play();
        Assert.Equal("HIGHSCORE: 0", TextOf("HighscoreText").text);
        Play("click DisplaySettings.switchSettings");
        Assert.NotNull(Find("SettingsPanel"));
        Play("click DisplaySettings.switchSettings");
        Assert.Null(Find("SettingsPanel"));
        Play(Ingame);
        Assert.Equal("Ingame", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MusicPlaysARandomTrackThenTheNextAfterItsLength()
    {
        Play();
        // Exactly one of music0, music1 or music2 must have started, and its index picks the
        // timing below.
        var first = Enumerable.Range(0, 3).Single(i => Printed("AudioSource plays music" + i) == 1);
        // The test expects track i to last 20 + 5i seconds, so for index 1 the game waits 24.9 s.
        // That is just short of the switch, and 0.2 s more crosses it.
        Play("wait " + (19.9 + 5 * first));
        Assert.Equal(1, Tracks());
        Play("wait 0.2");
        Assert.Equal(2, Tracks());
        // With music disabled, asking for the next track prints no new play line.
        Play("click DataStorage.setMusicEnabledn false", "click AudioManager.playNextTrack");
        Assert.Equal(2, Tracks());
    }

    [Fact]
    public void PressFlipsOncePerLanding()
    {
        // The second press comes before any landing, so only one flip and one jump sound are
        // expected.
        Play(Ingame, "press", "press");
        var body = Player.GetComponent<Rigidbody2D>();
        Assert.Equal(-5, body.gravityScale);
        Assert.Equal(180, Player.transform.rotation.eulerAngles.x);
        Assert.Equal(1, Printed("AudioSource plays jump"));
        // A wall collision followed by a trigger freezes horizontal position and rotation without
        // stomp particles.
        Play("collide wall", "trigger wall");
        Assert.Equal(0, Printed("StompParticles: particles play"));
        Assert.Equal(RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation, body.constraints);
        // After a fresh wall contact, a press flips gravity back to +5, and stomp particles play
        // for the first time.
        Play("collide wall", "press");
        Assert.Equal(5, body.gravityScale);
        Assert.Equal(1, Printed("StompParticles: particles play"));
    }

    [Fact]
    public void ScoreCountsTheSecondsSurvived()
    {
        Play(Ingame, "wait 3");
        Assert.Equal("3", TextOf("ScoreText").text);
    }

    [Fact]
    public void CoinsAddToTheScoreWithAPopup()
    {
        Play(Ingame, "trigger coin");
        Assert.Equal(10, Score);
        Assert.Equal("10", Popup("ScoreText(Clone)").text);
        Assert.Equal(Color.white, Popup("ScoreText(Clone)").color);
        // A coin wave adds 50 on top of the coin's 10, and its pickup particle is gone after 3 s.
        Play("trigger coinwave");
        Assert.Equal(60, Score);
        Assert.NotNull(Find("PickUpParticle(Clone)"));
        Play("wait 3");
        Assert.Null(Find("PickUpParticle(Clone)"));
    }

    [Fact]
    public void BluePillDoublesCoinsForSixSeconds()
    {
        Play(Ingame, "trigger bluepill");
        Assert.Equal("2x", Popup("MultiplierText(Clone)").text);
        Assert.Equal(Rgb(16, 89, 255), Player.GetComponent<SpriteRenderer>().color);
        Play("trigger coin");
        Assert.Equal(20, Score);
        // The 2x popup is gone by 1.6 s. After 6 s in total (1.6 + 4.4), a coin is worth 10 again
        // and the player has its normal colour.
        Play("wait 1.6");
        Assert.Null(Find("MultiplierText(Clone)"));
        Play("wait 4.4", "trigger coin");
        Assert.Equal("10", Popup("ScoreText(Clone)").text);
        Assert.Equal(Rgb(231, 180, 114), Player.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void StarAndMushroom()
    {
        Play(Ingame, "trigger star");
        Assert.NotNull(Find("StarSize(Clone)"));
        Assert.NotNull(Find("coinwave(Clone)"));
        // The star's size object is removed by 0.7 s. The mushroom scales the player to 1.3 with a
        // looping sound, and the scale is back to 1 after 5 more seconds.
        Play("wait 0.7", "collide mushroom");
        Assert.Null(Find("StarSize(Clone)"));
        Assert.Equal(1.3f, Player.transform.localScale.x, 3);
        Assert.Equal(1, Printed("AudioSource plays increaseuser (loop)"));
        Play("wait 5");
        Assert.Equal(1f, Player.transform.localScale.x, 3);
    }

    [Fact]
    public void GravityLettersSpellTheWordAndStartTheCredits()
    {
        Play(Ingame, "trigger letterG", "trigger letterR", "trigger letterA", "trigger letterV", "trigger letterI",
            "trigger letterT", "trigger letterY");
        Assert.Equal("GRAVITY", TextOf("GravityText").text);
        Assert.Equal(1, Printed("AudioSource plays music3"));
        Assert.NotNull(Find("GravityTextFull(Clone)"));
        // The full-word banner lasts under 5.5 s, and the credits appear between 5.5 and 5.6 s.
        Play("wait 5.5");
        Assert.Null(Find("GravityTextFull(Clone)"));
        Assert.Null(Find("CreditsText(Clone)"));
        Play("wait 0.1");
        Assert.NotNull(Find("CreditsText(Clone)"));
        Assert.NotNull(Find("Logo(Clone)"));
        Assert.True(Score > 10000);
        Play("wait 2.7");
        Assert.NotNull(Find("EndingText(Clone)"));
    }

    [Fact]
    public void DeathSavesABeatenHighscoreAndShowsGameOver()
    {
        // Dying after 1 s gives a score of 1, which beats the empty save's 0. It is reported with
        // no signed-in player and the fireworks start.
        Play(Ingame, "wait 1", "collide Enemy");
        Assert.Null(Player);
        Assert.Equal(1, Printed("AudioSource plays deathsound"));
        Assert.Equal(1, Printed("Social.ReportScore 1 to highscore_leaderboard: no player signed in"));
        Assert.Equal(1, Printed("Fireworks: particles play"));
        Assert.Null(Find("GameOverPanel"));
        // The game-over panel appears between 0 and 1.2 s after death.
        Play("wait 1.2");
        Assert.Equal("SCORE: 1", TextOf("ScoreResultText").text);
        Assert.Equal("HIGHSCORE: 1", TextOf("HighscoreResultText").text);
        Assert.Equal(1, Printed("HighscoreResultText: animation newhighscoretext plays"));
        // An immediate death after restart scores 0, which does not beat 1. The cumulative counts
        // stay at 1, so there is no second new-highscore animation and no second fireworks.
        Play("click GameOverUI.Restart", "collide Enemy", "wait 1.3");
        Assert.Equal("HIGHSCORE: 1", TextOf("HighscoreResultText").text);
        Assert.Equal(1, Printed("HighscoreResultText: animation newhighscoretext plays"));
        Assert.Equal(1, Printed("Fireworks: particles play"));
    }

    [Fact]
    public void RestartBeginsFromZeroAndEscapeGoesToTheMenu()
    {
        // Escape during play ends the run with score 2, and 1.3 s later the game-over screen is
        // up.
        Play(Ingame, "wait 2", "escape", "wait 1.3");
        // A stored revive score of 7 must not carry into a plain restart, which begins from 0 and
        // starts one new track.
        DataStorage.data.storeRevivescore(7);
        var tracks = Tracks();
        Play("click GameOverUI.Restart");
        Assert.Equal(tracks + 1, Tracks());
        Assert.Equal(0, Score);
        // Escape from game over and then from the menu flow leads to a menu showing the saved
        // highscore.
        Play("escape", "wait 1.3", "escape");
        Assert.Equal("HIGHSCORE: 2", TextOf("HighscoreText").text);
    }

    [Fact]
    public void RewardedVideoRevivesWithTheScore()
    {
        Play(Ingame, "wait 2");
        Assert.NotNull(Find("ReviveButton"));
        Assert.NotNull(Find("ReviveButton1"));
        Play("wait 0.5");
        // The rewarded ad is loaded by hand at 2.5 s. By 3.5 s one of the revive buttons is
        // hidden.
        GoogleMobileAds.Api.RewardBasedVideoAd.Instance.LoadAd(new GoogleMobileAds.Api.AdRequest.Builder().Build(), "unused");
        Play("wait 1");
        Assert.Null(Find("ReviveButton"));
        // Showing the video after dying at about 4.5 s brings the player back with score 4 and
        // clears the stored revive score.
        Play("wait 1", "collide Enemy", "click AdMobService.showRewardedVideo");
        Assert.NotNull(Player);
        Assert.Equal(4, Score);
        Assert.Equal(0, DataStorage.data.getRevivescore());
    }

    [Fact]
    public void InterstitialIsRequestedShownAndRequestedAgain()
    {
        // The second show, 1 s after the first, is the only one printed. A further wait and show
        // prints a second one.
        Play(Ingame, "click AdMobService.ShowInterstial", "wait 1", "click AdMobService.ShowInterstial");
        Assert.Equal(1, Printed("Interstitial ad unexpected_platform shown"));
        Play("wait 1", "click AdMobService.ShowInterstial");
        Assert.Equal(2, Printed("Interstitial ad unexpected_platform shown"));
    }

    [Fact]
    public void HighscoreIsSavedEncryptedForTheNextStart()
    {
        Play(Ingame, "wait 2", "escape");
        // No saved line has "2" as its value after the tab, so the highscore is not stored as
        // plain text.
        Assert.DoesNotContain(File.ReadAllLines(SaveFile), l => l.Split('\t')[1] == "2");
        // The save file outlives Engine.Reset, so a fresh start reads the highscore of 2 back.
        Engine.Reset();
        Play();
        Assert.Equal("HIGHSCORE: 2", TextOf("HighscoreText").text);
    }

    [Fact]
    public void ObstaclesMoveLeftUntilTheGameEnds()
    {
        // By 1.6 s exactly one cloned object exists. The test expects it to move left by 8 × 1.02
        // units in the next second, within one decimal place.
        Play(Ingame, "wait 1.6");
        var obstacle = Engine.Objects.Single(o => o.name.EndsWith("(Clone)")).transform;
        var x = obstacle.position.x;
        Play("wait 1");
        Assert.Equal(x - 8 * 1.02f, obstacle.position.x, 1);
        Play("collide Enemy", "wait 3");
        // After the game ends, two clones remain 3 s later.
        Assert.Equal(2, Engine.Objects.Count(o => o.name.EndsWith("(Clone)")));
    }

    [Fact]
    public void BackgroundsRepeatScrollAndParallax()
    {
        // Uiscript.Replay loads the Flappy_1 scene. After 19 s Tile0 must lie between x 18 and
        // 18.72, while the scroll object moves right at 1 unit per second.
        Play("click Uiscript.Replay", "wait 19");
        Assert.InRange(Find("Tile0").transform.position.x, 18f, 18.72f);
        Assert.Equal(1, Find("ScrollObject").GetComponent<Rigidbody2D>().velocity.x);
        Play("click ApplicationModel.StartIngameScene");
        // Moving the camera to x 1 and waiting one short step shifts Background1 off zero and
        // Background2 by exactly twice as much.
        Find("MainCamera").transform.position = new Vector3(1, 0, 0);
        Play("wait 0.02");
        var near = Find("Background1").transform.position.x;
        Assert.NotEqual(0, near);
        Assert.Equal(2 * near, Find("Background2").transform.position.x, 4);
    }

    [Fact]
    public void OtherSceneLoads()
    {
        Play("click Uiscript.Replay");
        Assert.Equal("Flappy_1", SceneManager.GetActiveScene().name);
        Play("click ApplicationModel.StartIngameScene");
        Assert.Equal("Ingame", SceneManager.GetActiveScene().name);
        var gm = GameMaster.gm;
        // Reloading yields build index 1 and a new GameMaster instance rather than the old one.
        Play("click GameMaster.reloadIngameScene");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotSame(gm, GameMaster.gm);
    }
}
