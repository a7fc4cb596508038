/*
 * Drives each job of the game end to end through Program commands such as press, tap, drag, back,
 * wait, net, tilt and distort. Each test then reads the screen lines, the engine log, the files in
 * the temp folder and the game's statics. Files are seeded with Write before Program.Start or
 * before pressing Play, because the scenes read them when they start. Logged searches the log for
 * a substring, Line picks the Panels, Texts or Buttons line of the screen, and Saved gives null
 * for a file that is absent.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static LogicalBoard;

/// <summary>One test a job, through the example's scenes.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void MenuStartAppliesSettingsSendsStoredAnalyticsAndTranslates()
    {
        // Seeds music off, sound on, graphic level 1, one stored analytics line and a best of 7.
        // Start runs again after the language is set, because the constructor already started the
        // menu without any of them.
        Write("st.pw", "0\n1\n1\n");
        Write("ana.pw", "5 1 0 0 0 2\n");
        Write("best.pw", "7\n");
        Application.systemLanguage = SystemLanguage.Vietnamese;
        Program.Start(dir);

        Assert.False(Logged("[sound] MenuMusic"));
        Assert.True(Logged("[analytics] Statistic Score=5 Match3=1 Match4=0 Match5=0 Match6=0 HighestCombo=2"));
        Assert.Null(Saved("ana.pw"));
        Assert.True(Logged("[ad] banner shown"));
        // Graphic level 1 gives 40 frames a second; the next test shows level 0 giving 30.
        Assert.Equal(40, Application.targetFrameRate);
        Assert.Contains("Best: Kỷ lục: 7", Line("Texts"));
        Assert.Contains("GameYouMayLikeText: Trò chơi bạn có thể thích", Line("Texts"));
        Assert.Equal("Buttons: Play, OptionsButton, ClearData, GameYouMayLikeButton", Line("Buttons"));
        Assert.All(UnityEngine.Object.FindObjectsOfType<Gem>(), g => Assert.True(g.GetComponentInChildren<ParticleSystem>().isPlaying));
    }

    [Fact]
    public void PlayStartsANewGameOrOffersTheSavedOne()
    {
        // With no saved game, Play shows an interstitial and goes straight to NewGame. Once
        // SaveAndQuit has written a game, Play offers ContinueConfirm instead.
        Run("press Play");
        Assert.True(Logged("[ad] interstitial shown"));
        Assert.Equal("NewGame", SceneManager.GetActiveScene().name);

        Run("press SaveAndQuit", "press Play");
        Assert.Equal("Panels: ContinueConfirm", Line("Panels"));

        Run("press New");
        Assert.Equal("NewGame", SceneManager.GetActiveScene().name);
        // New drops the saved game and starts again with three fresh gems.
        Assert.Equal(3, Main.lb.GetNotEmpty().Count);
    }

    [Fact]
    public void BackInTheMenuQuits()
    {
        Run("back");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void NewGameCountsTheSessionLoadsStatsAndSettingsAndSpawnsThree()
    {
        // The stat.pw fields are total score, matches 3 to 6 and highest combo, in that order, so
        // match3 reads 1 and highestCombo reads 5.
        Write("stat.pw", "10 1 2 3 4 5\n");
        Write("st.pw", "1\n1\n0\n");
        Write("best.pw", "9\n");
        Run("press Play");

        // This is the first session, so the counter in ss.pw goes from nothing to 1.
        Assert.Equal("1", Saved("ss.pw").Trim());
        Assert.Equal(1, Statistic.match3);
        Assert.Equal(5, Statistic.highestCombo);
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(3, Main.lb.GetNotEmpty().Count);
        // No str.pw was written, yet Star shows 3, so a missing star file counts as three stars.
        Assert.Contains("Star: 3", Line("Texts"));
        Assert.Contains("BestLabel: Best | Best: 9", Line("Texts"));
        // A first session opens the short how-to-play panel.
        Assert.Equal("Panels: HowToPlayInShort", Line("Panels"));
    }

    [Fact]
    public void AGemWalksRoundAWallToTheTappedCellAndThreeGemsSpawn()
    {
        PlayOnEmptyBoard();
        Lay(METAL, 0, 0);
        Lay(FIRE, 1, 0, 1, 1);

        // The first tap selects the metal gem and the second sends it round the fire. Because the
        // move makes no line, three gems spawn: 3 laid plus 3 new gives 6.
        Run("tap 0 0", "tap 2 0");

        Assert.Equal(EMPTY, Main.lb.matrix[0, 0]);
        Assert.Equal(METAL, Main.lb.matrix[2, 0]);
        Assert.True(Main.vb.GetGem(2, 0).transform.position == new Vector3(2, 0));
        Assert.Equal(6, Main.lb.GetNotEmpty().Count);
        Assert.True(Logged("[sound] GemMoveSound"));
    }

    [Fact]
    public void AMoveThatMakesALineScoresAndSpawnsNothing()
    {
        PlayOnEmptyBoard();
        Lay(METAL, 0, 3);
        Lay(WOOD, 2, 3, 3, 4, 4, 3);

        // The drag puts the metal gem in the middle of the three wood gems, which are collected.
        // Only the metal gem is left, and no spawn follows a scoring move.
        Run("drag 0 3 3 3");

        Assert.Equal(new[] { new Vector2(3, 3) }, Main.lb.GetNotEmpty());
        Assert.Equal("3", Main.score.scoreText.text);
        Assert.Equal(1, Statistic.match3);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<Text>(), t => t.gameObject.name == "ScoreText" && t.text == "3");
    }

    // Wood at (3,3) is an "other" of metal above and below it: five gems are collected.
    [Fact]
    public void FiveCollectedSendDebrisToFiveOtherGems()
    {
        PlayOnEmptyBoard();
        Lay(METAL, 3, 4, 3, 2);
        Lay(WOOD, 3, 3, 2, 4, 3, 5, 2, 2, 3, 1);
        Lay(EARTH, 0, 6, 1, 6, 2, 6, 4, 6, 5, 6, 6, 6);

        // Two seconds let the debris from the five collected gems reach their targets.
        Main.lb.CollectAllPossible(3, 3);
        Engine.Run(2);

        Assert.Equal(1, Statistic.match5);
        // After the five wood gems go, eight gems remain: two metal and six earth. The debris
        // takes five of them, leaving three.
        Assert.Equal(3, Main.lb.GetNotEmpty().Count);
    }

    [Fact]
    public void SixOrMoreCollectedSendTheSphereThroughEveryGem()
    {
        PlayOnEmptyBoard();
        Lay(METAL, 3, 4, 3, 2, 4, 3);
        Lay(WOOD, 3, 3, 2, 4, 3, 5, 2, 2, 3, 1, 4, 4, 5, 3);
        Lay(EARTH, 0, 0, 6, 6);

        // After the collection, four seconds are run so the sphere can pass through every gem; the
        // time scale must be back at 1 afterwards.
        Main.lb.CollectAllPossible(3, 3);
        Engine.Run(4);

        Assert.Equal(1, Statistic.match6);
        Assert.Equal(1f, Time.timeScale);
        // The sphere empties the board, so the three gems counted here are a fresh spawn.
        Assert.Equal(3, Main.lb.GetNotEmpty().Count);
    }

    [Fact]
    public void AFullBoardOfflineWithNoStarsEndsTheGame()
    {
        // No network and zero stars in str.pw leave no rescue to offer, so a spawn on a full board
        // ends the game.
        Write("str.pw", "0\n");
        Run("net none", "press Play");
        Main.score.score = 5;
        Fill();

        Main.spawner.Spawn();
        Engine.Run(1);

        Assert.Equal("Panels: HowToPlayInShort, GameOver", Line("Panels"));
        Assert.Contains("FinalScore: 5 | FinalBest: 0 | Match3: 0", Line("Texts"));
        Assert.Contains("NewRecord: New record!", Line("Texts"));
        // The score of 5 beats the best of 0 and goes to best.pw. With no network, the statistics
        // are queued in ana.pw rather than sent, and no saved game file is left behind.
        Assert.Equal("5", Saved("best.pw").Trim());
        Assert.Equal("5 0 0 0 0 0", Saved("ana.pw").Trim());
        Assert.Null(Saved("gdvs.pw"));
        Assert.True(Main.isGameOver);
    }

    [Fact]
    public void TheRewardedVideoClearsTwoColoursAndUsesARescue()
    {
        Run("press Play");
        // Fill colours every cell with one of five colours, so the spawn onto a full board
        // triggers the game-over check.
        Fill();
        Main.spawner.Spawn();
        Assert.Contains("SaveMe", Line("Panels"));

        Run("press Watch");

        Assert.True(Logged("[ad] rewarded video shown"));
        Assert.Equal(2, Main.saveMeLeft);
        // Five colours drop to three distinct ones, so the video cleared two colours and used one
        // rescue, leaving 2. A new video is ready straight afterwards.
        Assert.Equal(3, Main.lb.GetNotEmpty().Select(p => Main.lb.matrix[(int)p.x, (int)p.y]).Distinct().Count());
        Assert.DoesNotContain("SaveMe", Line("Panels"));
        Assert.True(Main.ads.RewardedAdsReady());
    }

    [Fact]
    public void SaveAndQuitThenContinueBringsTheGameBack()
    {
        Run("press Play");
        Main.score.score = 12;
        Main.saveMeLeft = 2;
        Main.lb.Spawn(6, 6, EARTH);
        // The matrix is cloned before saving so the restored board can be compared cell by cell.
        int[,] board = (int[,])Main.lb.matrix.Clone();

        Run("press SaveAndQuit");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.NotNull(Saved("stat.pw"));

        // wait 1 gives the continued scene time to build its gem views: the three from the new
        // game plus the earth gem make four.
        Run("press Play", "press Continue", "wait 1");
        Assert.Equal(board, Main.lb.matrix);
        Assert.Equal(12, Main.score.score);
        Assert.Equal(2, Main.saveMeLeft);
        Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<Gem>().Length);
    }

    [Fact]
    public void SettingsApplyAndSurviveARestart()
    {
        // Each press switches one setting. st.pw is rewritten as three lines (music 0, sound 0,
        // level 0), and Good drops the frame rate to 30 and stops the particles.
        Run("press Play", "press SettingsButton", "press Music", "press Sound", "press Good");

        Assert.False(Main.audioManager.currentBgm.isPlaying);
        Assert.Equal(30, Application.targetFrameRate);
        Assert.False(Main.setting.particle[0].isPlaying);
        Assert.Equal("0\n0\n0\n", Saved("st.pw"));
        Main.lb.Spawn(0, 0, METAL);
        Engine.log.Clear();
        // With sound off, moving a gem plays no move sound.
        Run("tap 0 0", "tap 0 6");
        Assert.False(Logged("[sound] GemMoveSound"));

        // After a restart, Play reads st.pw back into Setting and sets the graphic toggles to
        // match.
        Program.Start(dir);
        Run("press Play");
        Assert.False(Setting.playMusic || Setting.playSound);
        Assert.True(Main.setting.goodGraphicToggle.isChecked);
        Assert.False(Main.setting.fantasticGraphicToggle.isChecked);
    }

    [Fact]
    public void BackInTheGameAsksToSaveAndQuit()
    {
        // back in a game opens QuitConfirm. No closes it, while Yes saves to gdvs.pw and returns
        // to the menu.
        Run("press Play", "back");
        Assert.Contains("QuitConfirm", Line("Panels"));

        Run("press No");
        Assert.DoesNotContain("QuitConfirm", Line("Panels"));

        Run("back", "press Yes");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.NotNull(Saved("gdvs.pw"));
    }

    [Fact]
    public void TheHowToPlayToggleHidesAndShowsThePanel()
    {
        Run("press Play");
        CustomToggle toggle = GameObject.Find("HowToPlay").GetComponent<CustomToggle>();
        // The toggle starts checked because the first session opens the panel.
        Assert.True(toggle.isChecked);

        Run("press HowToPlay");
        Assert.False(toggle.isChecked);
        Assert.Equal("Panels: ", Line("Panels"));

        Run("press HowToPlay");
        Assert.True(toggle.isChecked);
        Assert.Equal("Panels: HowToPlayInShort", Line("Panels"));
        // Before Main has handed out its input, the panel opens all the same.
        Run("press HowToPlay");
        Main.input = null;
        Run("press HowToPlay");
        Assert.Equal("Panels: HowToPlayInShort", Line("Panels"));
    }

    [Fact]
    public void TheButtonGroupCollapsesByItselfAndExpandsAgain()
    {
        Assert.Contains("OptionsButton, ClearData", Line("Buttons"));

        // Within seven seconds the group collapses by itself and hides ClearData. Pressing
        // OptionsButton expands it, which shows ClearData and hides OptionsButton.
        Run("wait 7");
        Assert.Equal("Buttons: Play, OptionsButton, GameYouMayLikeButton", Line("Buttons"));

        Run("press OptionsButton");
        Assert.Equal("Buttons: Play, ClearData, GameYouMayLikeButton", Line("Buttons"));
    }

    [Fact]
    public void SkyCameraRecIconEffectsAndGameOverButtons()
    {
        // The skybox follows the local hour: day from 6 up to but not including 18, night
        // otherwise.
        Assert.Equal(DateTime.Now.Hour >= 6 && DateTime.Now.Hour < 18 ? "DaySky" : "NightSky", RenderSettings.skybox.name);
        Transform camera = GameObject.Find("MainCamera").transform;
        Vector3 before = camera.position;
        Run("tilt 0 1 0");
        Assert.True(camera.position != before);

        PlayOnEmptyBoard();
        Image rec = GameObject.Find("RecIcon").GetComponent<Image>();
        // Sixty frames sample the REC icon, which must be seen both on and off.
        bool[] blinks = Enumerable.Range(0, 60).Select(i => { Engine.Frame(); return rec.enabled; }).ToArray();
        Assert.Contains(true, blinks);
        Assert.Contains(false, blinks);

        Lay(METAL, 0, 0);
        // Spawning a gem shows a SpawnEffect that is gone after 1.1 seconds.
        Assert.NotNull(GameObject.Find("SpawnEffect"));
        Engine.Run(1.1f);
        Assert.Null(GameObject.Find("SpawnEffect"));

        Main.GameOver();
        // PlayAgain clears the game-over state and starts with three gems, while Home goes back to
        // the menu.
        Run("press PlayAgain");
        Assert.False(Main.isGameOver);
        Assert.Equal(3, Main.lb.GetNotEmpty().Count);
        Main.GameOver();
        Run("press Home");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void DebugHelpersClearSpawnLayAPatternAndShowAdReadiness()
    {
        Run("press Play", "press TestClear");
        // TestClear empties the board, and the Test text reports that ads are ready.
        Assert.Empty(Main.lb.GetNotEmpty());
        Assert.Contains("Test: Ads ready!", Line("Texts"));

        // Seed 3 fixes the random part of SpawnCustom. Six cells of colour 2 surround three of
        // colour 1, and twelve more gems make 21.
        UnityEngine.Random.InitState(3);
        Run("press SpawnCustom");
        int[,] m = Main.lb.matrix;
        Assert.Equal(new[] { 2, 2, 2, 2, 2, 2, 1, 1, 1 }, new[] { m[1, 3], m[2, 4], m[3, 5], m[3, 2], m[4, 2], m[5, 3], m[2, 3], m[3, 4], m[4, 3] });
        Assert.Equal(9 + 12, Main.lb.GetNotEmpty().Count);

        Run("press TestClear", "press TestSpawn");
        // TestSpawn lays a random number of gems, which must fall between 3 and 45.
        Assert.InRange(Main.lb.GetNotEmpty().Count, 3, 45);
    }

    [Fact]
    public void TheDistortionSheetGeneratorWrites14SheetsEachFlatter()
    {
        // A blank 512 by 512 map is saved as PNG and run through the distort command, which writes
        // sheets 1 to 14 into the same folder.
        Texture2D map = new Texture2D(512, 512, TextureFormat.RGBA32, false);
        string file = Path.Combine(dir, "normal.png");
        File.WriteAllBytes(file, map.EncodeToPNG());

        Run("distort " + file);

        Assert.Equal(14, Enumerable.Range(1, 14).Count(i => File.Exists(Path.Combine(dir, i + ".png"))));
        // The first pixel's red is 26 in sheet 1 and 46 in sheet 2, read from a map whose red is
        // 0.
        Assert.Equal(new byte[] { 26, 46 }, new[] { 1, 2 }.Select(i =>
        {
            map.LoadImage(File.ReadAllBytes(Path.Combine(dir, i + ".png")));
            return map.GetPixels32()[0].r;
        }));
        // The normal map itself is left as it was, so another run gives the same sheets.
        Assert.Equal(0, UnityEngine.Object.FindObjectOfType<DistortionSheetGenerator>().normalMap.GetPixels32()[0].r);

        // Any size: every pixel of a 4×2 map is flattened.
        File.WriteAllBytes(file, new Texture2D(4, 2, TextureFormat.RGBA32, false).EncodeToPNG());
        // A 4 by 2 map overwrites 1.png, and all eight of its pixels get the same red, 26.
        Run("distort " + file);
        map.LoadImage(File.ReadAllBytes(Path.Combine(dir, "1.png")));
        Assert.Equal(Enumerable.Repeat((byte)26, 8), map.GetPixels32().Select(p => p.r));
    }

    [Fact]
    public void TheGameYouMayLikeBarShowsOnceTheAdIsReadyFor20Seconds()
    {
        // The bar shows at start. Pressing it logs the GYML event and shows an interstitial, and
        // 20 seconds later the bar is gone.
        Assert.Contains("GameYouMayLikeText", Line("Texts"));

        Run("press GameYouMayLikeButton");
        Assert.True(Logged("[analytics] GYML GYML=1"));
        Assert.True(Logged("[ad] interstitial shown"));

        Run("wait 20");
        Assert.DoesNotContain("GameYouMayLikeText", Line("Texts"));
    }

    [Fact]
    public void ClearAllDataDeletesEveryFileThatDataWrites()
    {
        // Each file Data writes is given content first, so the check proves ClearData deletes
        // every one of them.
        string[] files = { "gdvs.pw", "st.pw", "ana.pw", "ss.pw", "str.pw", "rwrc.pw", "best.pw", "stat.pw" };
        foreach (string file in files) Write(file, "1\n");

        Run("press ClearData");

        Assert.All(files, f => Assert.Null(Saved(f)));
    }
}
