/*
 * Covers the game's thresholds and branches. These include score colour bands, storage defaults
 * and parsing, the gravity word, pills, a single escape, audio edge cases, the revive toast and
 * what the Destroyer removes. Each test plays into the Ingame scene and then pushes the game to a
 * boundary.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules and branches that the game rests on.
public class RuleTests : GameTest
{
    [Fact]
    public void ScoreColourFollowsTheBands()
    {
        Play(Ingame);
        // Sets the score to exactly the given value by adding the difference from the current one.
        // It then waits 0.02 s so the text can recolour. The seven calls wait only 0.14 s in
        // total, well under the one second that would add a survival point.
        Color At(int score)
        {
            GameMaster.gm.addCurrentScore(score - Score);
            Play("wait 0.02");
            return TextOf("ScoreText").color;
        }
        // The channels asserted here go below 0 and above 1, for example red 1.199 at 1999 and
        // blue −0.5 at 5500, so colour values are taken unclamped. At 5501 the colour switches to
        // plain yellow.
        Assert.Equal(0.201f, At(799).r, 3);
        Assert.Equal(0f, At(800).r, 3);
        Assert.Equal(1.199f, At(1999).r, 3);
        Assert.Equal(new Color(1, 1, 1), At(2000));
        Assert.Equal(new Color(0, 0, 1), At(4000));
        Assert.Equal(-0.5f, At(5500).b, 3);
        Assert.Equal(Color.yellow, At(5501));
    }

    [Fact]
    public void StorageKeepsOnlyAHigherHighscoreAndDefaultsUntilSaved()
    {
        // The parser turns "1234" into 1234; "0" reads as false and "2" as true.
        Assert.Equal(1234, DataStorage.IntParseFast("1234"));
        Assert.False(DataStorage.BoolParse("0"));
        Assert.True(DataStorage.BoolParse("2"));
        Play(Ingame);
        var data = DataStorage.data;
        Assert.Equal(0, data.getRevivescore());
        Assert.True(data.isMusicEnabled());
        Assert.True(data.isSoundEnabled());
        // Saving 20 after 50 leaves 50, so only a higher highscore is kept.
        data.storeHighscore(50);
        data.storeHighscore(20);
        Assert.Equal(50, data.getHighscore());
        data.storeRevivescore(7);
        Assert.Equal(7, data.getRevivescore());
        data.setMusicEnabledn(false);
        data.setSoundEnabled(false);
        var tracks = Tracks();
        // After the reset, disabled music starts no new track, disabled sound plays no pickup
        // sound, and the highscore of 50 is still there.
        Engine.Reset();
        Play(Ingame, "trigger coin");
        Assert.Equal(tracks, Tracks());
        Assert.Equal(0, Printed("AudioSource plays ItemPick"));
        Assert.Equal(50, DataStorage.data.getHighscore());
    }

    [Fact]
    public void GravityLetterGRestartsTheWordAndYStartsTheCredits()
    {
        // A second G restarts the word at "G". Y then appends and starts the credits even though
        // the word is incomplete.
        Play(Ingame, "trigger letterG", "trigger letterR", "trigger letterG");
        Assert.Equal("G", GameMaster.gm.getGravityText());
        Play("trigger letterY");
        Assert.Equal("GY", GameMaster.gm.getGravityText());
        Assert.True(GameMaster.gm.isCreditsPlaying());
    }

    [Fact]
    public void EachPillSetsItsColourAndLastsSixSeconds()
    {
        // Green makes a coin worth 30 with a green popup. Red, taken 3 s later, replaces it, makes
        // a coin worth 40 and is still active 3 s after that.
        Play(Ingame, "trigger greenpill", "trigger coin");
        Assert.Equal("30", Popup("ScoreText(Clone)").text);
        Assert.Equal(Rgb(49, 233, 3), Popup("ScoreText(Clone)").color);
        Play("wait 3", "trigger redpill", "trigger coin");
        Assert.Equal("40", Popup("ScoreText(Clone)").text);
        Assert.Equal(Rgb(232, 72, 2), Player.GetComponent<SpriteRenderer>().color);
        Play("wait 3", "trigger coin");
        Assert.Equal("40", Popup("ScoreText(Clone)").text);
    }

    [Fact]
    public void EscapeEndsTheRunOnce()
    {
        Play(Ingame);
        // Escape is pressed straight through the Engine; a later enemy hit must not play a second
        // death sound.
        Engine.Press("Escape");
        Play("collide Enemy", "wait 2");
        Assert.Equal(1, Printed("AudioSource plays deathsound"));
    }

    [Fact]
    public void AudioManagerKeepsLoopsUnknownNamesAndTheLastTrack()
    {
        // Two mushrooms print the looping sound once while two coins print the pickup sound twice,
        // and an unknown name prints a not-found line.
        Play(Ingame, "collide mushroom", "collide mushroom", "trigger coin", "trigger coin", "click AudioManager.PlaySound nosuch");
        Assert.Equal(1, Printed("AudioSource plays increaseuser (loop)"));
        Assert.Equal(2, Printed("AudioSource plays ItemPick"));
        Assert.Equal(1, Printed("AudioManager: Sound not found in list, nosuch"));
        // Forty next-track calls plus the opening track give 41 plays, none of them music3.
        Play(Enumerable.Repeat("click AudioManager.playNextTrack", 40).ToArray());
        Assert.Equal(0, Printed("AudioSource plays music3"));
        Assert.Equal(41, Tracks());
    }

    [Fact]
    public void RevivePressedWhileNothingIsLoadedShowsTheToast()
    {
        // With no video loaded, reviving shows a toast, stays in Ingame, and the toast is gone by
        // 2.6 s.
        Play(Ingame, "collide Enemy", "click AdMobService.showRewardedVideo");
        Assert.NotNull(Find("Toast"));
        Assert.Equal("Ingame", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Play("wait 2.6");
        Assert.Null(Find("Toast"));
    }

    [Fact]
    public void DestroyerRemovesPickupsAndPlayersOnly()
    {
        // With the Destroyer as second name, coins, letters and the player are removed, but walls,
        // enemies and a collided pill stay.
        Play(Ingame, "trigger coin Destroyer", "trigger letterY Destroyer", "trigger wall Destroyer", "trigger Enemy Destroyer",
            "collide redpill Destroyer", "collide Player Destroyer");
        Assert.Null(Find("coin(Clone)"));
        Assert.Null(Find("letterY(Clone)"));
        Assert.NotNull(Find("wall(Clone)"));
        Assert.NotNull(Find("Enemy(Clone)"));
        Assert.NotNull(Find("redpill(Clone)"));
        Assert.Null(Player);
    }
}
