/*
 * Tests drive the game only through Player's typed commands and check what those commands print
 * and what "show" lists. The constructor gives each test a fresh start: no saved prefs file, no
 * platform variable, and console output captured in a buffer. The helpers build on each other:
 * OpenLevel goes from the title to a level's play screen, Repeat waits for the song's notes and
 * taps them back, and WinLevel repeats every longer run of notes. Game and Song are read through
 * Game.instance, so tests see the same statics that Player.Start builds.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the program does and plays it with the start's typed commands.
public class GameTests {
    readonly StringWriter output = new StringWriter();

    public GameTests () {
        // Player.Start loads prefs from this file, so deleting it stops one test's hearts and
        // scores from reaching the next.
        File.Delete(PlayerPrefs.file);
        // Setting the variable to null removes it, so Application.platform is the desktop player
        // unless a test sets Android.
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
        // Sounds print as "sound: name" and the Android bridge prints "android: ...", so tests can
        // assert on both through this buffer.
        Console.SetOut(output);
    }

    static Game game => Game.instance;
    static Song song => Game.instance.currentSong;

    // Runs the commands and gives what they printed.
    string Run (params string[] commands) {
        // Only the text added by these commands is returned: if the buffer already held 120
        // characters, the substring starts at 120.
        int from = output.ToString().Length;
        foreach (string command in commands) Player.Do(command);
        return output.ToString().Substring(from);
    }

    /// <summary>
    /// Splitting on part gives one more piece than there are matches, so "a level/life b level/life
    /// " gives 3 pieces and a count of 2; the trailing space in "level/life " keeps
    /// "level/life-empty" from matching.
    /// </summary>
    static int Count (string text, string part) => text.Split(part).Length - 1;

    /// <summary>
    /// Formatting with the invariant culture writes '.' as the decimal point, which is what
    /// Player's Number parses.
    /// </summary>
    static string TapPad (int pad) => FormattableString.Invariant($"tap {game.pads[pad].position.x} {game.pads[pad].position.y}");

    // A start, then from the title to the level's play screen, and a tap on "get ready" once it
    // has scaled in.
    void OpenLevel (int level) {
        Player.Start();
        // The waits let the play button and then "get ready" scale in; -7 -113 is the play button,
        // the level is tapped at the position of pads[level], and 0 0 is "get ready".
        Run("wait 1.7", "tap -7 -113", TapPad(level), "wait 1.7", "tap 0 0", "wait 0.5");
    }

    // Waits until the song has played its first notes, then taps them; the last one is wrong
    // when wrongLast.
    string Repeat (int notes, bool wrongLast = false) {
        // The wait is 1.1 seconds plus the last note's position divided by 96; a position of 48
        // gives 1.6 s, which Player runs as 80 frames of 0.02 s.
        string played = Run(FormattableString.Invariant($"wait {1.1 + song.notes[notes - 1].position / 96.0}"));
        for (int i = 0; i < notes; i++) {
            int pad = song.notes[i].instrument;
            // (pad + 1) % 12 always picks another of the 12 pads: pad 11 becomes 0.
            played += Run(TapPad(wrongLast && i == notes - 1 ? (pad + 1) % 12 : pad));
        }
        return played;
    }

    void WinLevel (int level) {
        OpenLevel(level);
        // The song is played back one note longer each round, from the first note up to all of
        // them.
        for (int notes = 1; notes <= song.notes.Count; notes++) Repeat(notes);
        Run("wait 1.5");
    }

    [Fact]
    public void StartLoadsTheSongFileAndShowsTheTitle () {
        Player.Start();
        Assert.All(game.sounds, sound => Assert.False(string.IsNullOrEmpty(sound)));
        Assert.All(game.songs, level => Assert.NotEmpty(level.notes));
        // Exactly 12 pads must exist, none of them null.
        Assert.Equal(12, game.pads.Count(pad => pad != null));
        string stage = Run("show");
        Assert.Contains("FSprite start/bg", stage);
        Assert.Contains("FSprite start/btn-play", stage);
        Assert.Contains("FSprite start/btn-exit", stage);
    }

    [Fact]
    public void TitlePlayButtonScalesInSwingsAndOpensLevelSelect () {
        Player.Start();
        // Before any frame the play button's scale is 0; the "\n" keeps "scale 0.5" from matching,
        // and "\r" is removed so that Windows line endings still match.
        Assert.Contains("FButton at (-7, -113) scale 0\n", Run("show").Replace("\r", ""));
        Run("wait 1.8");
        // The first child of the stage is the page, and its second child is taken to be the play
        // button.
        FNode playButton = ((FContainer)Futile.stage.children[0]).children[1];
        Assert.Equal(1, playButton.scale);
        float rotation = playButton.rotation;
        Run("wait 0.5");
        Assert.NotEqual(rotation, playButton.rotation);
        Run("tap -7 -113");
        Assert.Contains("level/btn-menu", Run("show"));
    }

    [Fact]
    public void LevelSelectShowsTotalScoreAndHeartsAndOpensOnlyUnlockedLevels () {
        // Flush writes the file, and Player.Start then reads it back; without it Load would clear
        // these values first.
        Prefs.Set("level_0_hearts", 2);
        Prefs.Set("level_0_score", 40);
        Prefs.Set("level_1_hearts", 0);
        Prefs.Set("level_1_score", 60);
        Prefs.Flush();
        Player.Start();
        Run("wait 1.7", "tap -7 -113");
        string stage = Run("show");
        // The total score label is 40 + 60 = 100.
        Assert.Contains("FLabel \"100\"", stage);
        Assert.Equal(2, Count(stage, "level/life "));
        // Four empty hearts: one for level 0 (which has 2) and three for level 1 (which has 0).
        Assert.Equal(4, Count(stage, "level/life-empty"));
        Assert.Equal(10, Count(stage, "level/locked"));

        // A locked level only plays the locked sound; the page stays.
        Assert.Equal("sound: locked\n", Run("tap 150 260").Replace("\r", ""));
        Assert.Contains("LevelPage", Run("show"));
        // -150 374 is the menu button, which returns to the title.
        Run("tap -150 374");
        Assert.Contains("StartPage", Run("show"));

        Run("wait 1.7", "tap -7 -113");
        Assert.Contains("sound: select", Run("tap -150 260"));
        Assert.Contains("in-game/get-ready", Run("show"));
        Assert.Equal(0, game.GetLevelScore(0));
    }

    [Fact]
    public void PlayingTheWholeSongWinsTheLevel () {
        WinLevel(0);
        Assert.Contains("sound: well-done", output.ToString());
        Assert.Contains("LevelPage", Run("show"));
        Assert.Equal(3, game.GetLevelHearts(0));
        // Each note of the won song gives 20 points: 8 notes would give 160.
        Assert.Equal(20 * song.notes.Count, game.GetLevelScore(0));
        // A hearts value of -1 means a level is locked, so 0 here means winning level 0 unlocked
        // level 1.
        Assert.Equal(0, game.GetLevelHearts(1));
    }

    [Fact]
    public void MistakesCostHeartsAndTheFourthLosesTheLevel () {
        // On Android, losing also asks for an audio ad, which is checked at the end.
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
        OpenLevel(0);
        Repeat(1);
        // Wrong in second place: ouch, then the same two notes again.
        Assert.Contains("sound: ouch", Repeat(2, wrongLast: true));
        string stage = Run("show");
        Assert.Contains("FLabel \"0\"", stage);
        Assert.Equal(1, Count(stage, "in-game/life-empty"));
        // Mistakes two and three, each after a 1.3 s wait for the song to start again.
        for (int mistake = 2; mistake <= 3; mistake++) {
            Run("wait 1.3");
            Assert.Contains("sound: ouch", Repeat(2, wrongLast: true));
        }
        Run("wait 1.3");
        // Three mistakes still leave the level playing; the fourth loses it.
        Assert.Contains("InGamePage", Run("show"));

        string lost = Repeat(2, wrongLast: true) + Run("wait 1.5");
        Assert.Contains("sound: argh", lost);
        Assert.Contains("loadAudioAd", lost);
        Assert.Contains("LevelPage", Run("show"));
        Assert.Equal(0, game.GetLevelHearts(0));
        Assert.Equal(0, game.GetLevelScore(0));
    }

    [Fact]
    public void PauseStopsTheSongUntilResumeAndLeaveDoesNotSave () {
        OpenLevel(0);
        // 170 374 is the pause button, 0 80 resumes and 0 -80 leaves.
        Run("tap 170 374");
        Assert.Contains("PauseOverlay", Run("show"));
        string firstNote = "sound: " + game.sounds[song.notes[0].instrument];
        Assert.DoesNotContain(firstNote, Run("wait 3"));
        Run("tap 0 80");
        Assert.DoesNotContain("PauseOverlay", Run("show"));
        // Resumed during the song's notes: the pads stay off until they end.
        Assert.DoesNotContain("sound:", Run(TapPad(5)));
        // Paused in the frame the last note sounds: the pads stay off under the overlay.
        Assert.Contains(firstNote, Run("wait 0.9", "tap 170 374"));
        Assert.DoesNotContain("sound:", Run("wait 0.2", TapPad(11)));
        Run("tap 0 80");

        // A correct tap scores, then leaving through pause must not save that score.
        Run(TapPad(song.notes[0].instrument), "tap 170 374", "tap 0 -80");
        Assert.Contains("LevelPage", Run("show"));
        Assert.Equal(0, game.GetLevelScore(0));
    }

    [Fact]
    public void AndroidBackKeyQuitsPausesLeavesAndReturnsToTitle () {
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
        OpenLevel(0);
        // Each Escape goes back one step: pause, then level select, then title, then quit.
        Run("key Escape");
        Assert.Contains("PauseOverlay", Run("show"));
        Run("key Escape");
        Assert.Contains("LevelPage", Run("show"));
        Run("key Escape");
        Assert.Contains("StartPage", Run("show"));
        Run("key Escape");
        Assert.True(Application.quit);
    }

    [Fact]
    public void ProgressLastsToTheNextStart () {
        // Player.Start reloads the prefs that the win saved.
        WinLevel(0);
        Player.Start();
        Run("wait 1.7", "tap -7 -113");
        string stage = Run("show");
        Assert.Equal(3, Count(stage, "level/life "));
        // The second level's element is shown now that the level is unlocked.
        Assert.Contains("level/2", stage);
    }

    [Fact]
    public void AdsAreAskedForOnlyOnAndroid () {
        Player.Start();
        // -7 -228 is the exit button, which quits.
        Run("wait 1.7", "tap -7 -228");
        Assert.True(Application.quit);
        Assert.DoesNotContain("android:", output.ToString());

        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
        // Clearing the buffer leaves only the Android start's calls to check.
        output.GetStringBuilder().Clear();
        Player.Start();
        Assert.Contains("loadAd(YOUR_BANNER_AD_ID)", output.ToString());
        Assert.Contains("loadAudioAd(YOUR_AUDIO_AD_ID)", output.ToString());
        // On Android, exiting also loads an audio ad.
        Assert.Contains("loadAudioAd", Run("wait 1.7", "tap -7 -228"));
    }

    [Fact]
    public void KeyButtonIsPressedAndReleasedByItsKey () {
        Player.Start();
        KeyButton button = new KeyButton(KeyCode.Q, "common/btn-a", "common/btn-a-on", "ClickSound");
        button.SetPosition(new Vector2(100, 50));
        Futile.stage.AddChild(button);
        int released = 0;
        button.SignalRelease += pressed => released++;
        // Each key command runs one frame with the key down and one with it up; a different key
        // must not release this button.
        Run("key W");
        Assert.Equal(0, released);
        Run("key Q");
        Assert.Equal(1, released);
    }

    [Fact]
    public void LevelHeartsAndTotalScoreFollowWinsAndLosses () {
        Player.Start();
        Assert.Equal(0, game.GetLevelHearts(0));
        // Level 0 starts unlocked with 0 hearts and level 1 is locked at -1.
        Assert.Equal(-1, game.GetLevelHearts(1));

        game.SetLevelHearts(2, 3);
        game.currentLevel = 1;
        // Clearing level 1 with 2 hearts sets its hearts and unlocks the next level, but level 2's
        // 3 hearts already saved are kept.
        game.LevelCleared(2, 40);
        Assert.Equal(2, game.GetLevelHearts(1));
        Assert.Equal(3, game.GetLevelHearts(2));

        game.currentLevel = 11;
        game.LevelCleared(1, 20);
        // Clearing the last level, 11, writes nothing for a level 12, so the default -5 comes
        // back; the score is then 40 + 20 = 60.
        Assert.Equal(-5, Prefs.Get("level_12_hearts", -5));
        Assert.Equal(60, game.Score);

        game.currentLevel = 1;
        // Losing level 1 drops its hearts to 0 and takes its 40 points out of the total: 60 - 40 =
        // 20.
        game.LevelLost();
        Assert.Equal(0, game.GetLevelHearts(1));
        Assert.Equal(20, game.Score);
    }
}
