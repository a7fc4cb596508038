/*
 * Checks the rules behind the jobs: which panel the game-over check opens, how combos raise
 * points, what debris and star rescues clear, the rescue countdown, replaying a continued game,
 * Statistic's string form, stored analytics, text lookup and the session limit for the how-to-play
 * panel. Most tests set statics such as Main.star and Main.saveMeLeft directly and then call the
 * method under test.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static LogicalBoard;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RulesTests : GameTest
{
    [Theory]
    [InlineData(true, 3, 3, true, "SaveMe")]
    [InlineData(false, 3, 3, true, "SaveMeWithStar")]
    [InlineData(false, 0, 3, true, "GameOver")]
    [InlineData(true, 3, 0, true, "GameOver")]
    [InlineData(true, 3, 3, false, "")]
    public void CheckGameOverOffersTheVideoThenAStarWhileRescuesAreLeft(bool online, int stars, int rescues, bool full, string panel)
    {
        PlayOnEmptyBoard();
        // Closing the how-to-play panel first leaves Panels showing only what CheckGameOver opens.
        Run("press HowToPlay");
        Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        // The video is requested after reachability is set, so offline means no video to offer.
        Main.ads.RequestRewardBasedVideo();
        Main.star = stars;
        Main.saveMeLeft = rescues;
        if (full) Fill(); else Fill(6, 6);

        // Online with rescues left gives SaveMe, offline with stars gives SaveMeWithStar, and no
        // stars offline or no rescues gives GameOver. Fill(6, 6) leaves one cell free, so no panel
        // opens.
        Main.CheckGameOver();

        Assert.Equal("Panels: " + panel, Line("Panels"));
        Assert.Equal(panel == "GameOver", Main.isGameOver);
    }

    [Fact]
    public void ComboRaisesPointsAfterEachScorePraisesAt3_5_7AndResets5SecondsAfterTheLast()
    {
        Run("press Play");
        // Ten scores of 1 in a row earn 1, 2 and so on up to 10 as the combo grows, 55 in all,
        // with praise at combos 3, 5 and 7.
        for (int i = 0; i < 10; i++) Main.score.Add(1);

        Assert.Equal(1 + 2 + 3 + 4 + 5 + 6 + 7 + 8 + 9 + 10, Main.score.score);
        Assert.Equal(new[] { "Great!", "Excellent!", "Fantastic!" }, PraiseTexts());

        // The combo is still 10 at 4.9 seconds and 0 at 5.1. highestCombo keeps the 10, and a last
        // praise shows once the combo ends.
        Engine.Run(4.9f);
        Assert.Equal(10, Main.score.combo);
        Engine.Run(0.2f);
        Assert.Equal(0, Main.score.combo);
        Assert.Equal(10, Statistic.highestCombo);
        Assert.Equal(new[] { "Unbelievable!" }, PraiseTexts());
    }

    static string[] PraiseTexts()
    {
        return UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.gameObject.name == "PraiseText").Select(t => t.text).ToArray();
    }

    [Fact]
    public void DebrisThatHitsEveryGemLeftBringsAFreshSpawn()
    {
        PlayOnEmptyBoard();
        Lay(METAL, 3, 4, 3, 2);
        Lay(WOOD, 3, 3, 2, 4, 3, 5, 2, 2, 3, 1);

        // Collecting the five wood gems leaves only the two metal gems. The debris hits both, so
        // the three gems counted are a fresh spawn, none of them on the metal cells.
        Main.lb.CollectAllPossible(3, 3);
        Engine.Run(2);

        Assert.Equal(3, Main.lb.GetNotEmpty().Count);
        Assert.DoesNotContain(Main.lb.GetNotEmpty(), p => p == new Vector2(3, 4) || p == new Vector2(3, 2));
    }

    [Fact]
    public void AStarRescueSpendsASavedStarAndClearsTheMostFrequentColourAndOneOther()
    {
        Run("net none", "press Play");
        Fill();
        Main.spawner.Spawn();
        // The most frequent colour is read before the rescue, because the rescue clears it.
        int top = Main.lb.GetMostFrequentColor();

        Run("press UseStar");

        // The three default stars drop to 2, both in str.pw and in the Star text.
        Assert.Equal("2", Saved("str.pw").Trim());
        Assert.Contains("Star: 2", Line("Texts"));
        int[] left = Main.lb.GetNotEmpty().Select(p => Main.lb.matrix[(int)p.x, (int)p.y]).Distinct().ToArray();
        Assert.Equal(3, left.Length);
        Assert.DoesNotContain(top, left);
        Assert.Equal(2, Main.saveMeLeft);
    }

    [Fact]
    public void TheRescueCountdownRunsOutIntoGameOver()
    {
        Run("net none", "press Play");
        Fill();
        Main.spawner.Spawn();
        Assert.Contains("SaveMeWithStar", Line("Panels"));

        // 5.1 seconds outlast the countdown, so GameOver takes the rescue panel's place.
        Run("wait 5.1");

        Assert.Equal("Panels: HowToPlayInShort, GameOver", Line("Panels"));
    }

    [Fact]
    public void PlayAgainAfterAContinuedGameStartsANewGame()
    {
        Run("press Play", "press SaveAndQuit", "press Play", "press Continue", "wait 1");
        Main.GameOver();

        Run("press PlayAgain");

        Assert.False(Logged("Exception"));
        Assert.Equal(3, Main.lb.GetNotEmpty().Count);
    }

    [Fact]
    public void StatisticCountsMatchesFrom3AndRoundTripsThroughItsString()
    {
        Statistic stat = new GameObject("Statistic").AddComponent<Statistic>();
        // Matches count from 3 up. The 2 is dropped and the 7 counts with the 6, giving 0 1 1 1 2
        // 0 with score and combo still 0.
        foreach (int m in new[] { 2, 3, 4, 5, 6, 7 }) stat.Match(m);
        Assert.Equal("0 1 1 1 2 0", stat.ToString());

        stat.Parse("12 3 4 5 6 7");
        // Parsing an empty string leaves the values from the previous parse as they were.
        stat.Parse(string.Empty);
        Assert.Equal("12 3 4 5 6 7", stat.ToString());
    }

    [Fact]
    public void StoredAnalyticsAreSentLineByLineAndKeptWhenALineIsBad()
    {
        Data data = UnityEngine.Object.FindObjectOfType<Data>();
        // Lines ending in CRLF are read; both are sent and the file is then deleted.
        Write("ana.pw", "1 2 3 4 5 6\r\n7 8 9 10 11 12\r\n");

        data.SendAnalyticsFromFile();

        Assert.Equal(2, Engine.log.Count(l => l.StartsWith("[analytics] Statistic")));
        Assert.True(Logged("Score=7 Match3=8 Match4=9 Match5=10 Match6=11 HighestCombo=12"));
        Assert.Null(Saved("ana.pw"));

        // A three-field line throws IndexOutOfRangeException, and the file stays so it can be sent
        // again.
        Write("ana.pw", "1 2 3\n");
        Assert.Throws<IndexOutOfRangeException>(data.SendAnalyticsFromFile);
        Assert.NotNull(Saved("ana.pw"));
    }

    [Fact]
    public void GetTextGivesEmptyForAnUnknownKeyOrLanguage()
    {
        // Index 1 gives the translated text. Index 2, or a key that is not known, gives an empty
        // string.
        Assert.Equal("Đã dừng quay replay.", Localization.GetText("recordStop", 1));
        Assert.Equal(string.Empty, Localization.GetText("recordStop", 2));
        Assert.Equal(string.Empty, Localization.GetText("unknown", 0));
    }

    [Fact]
    public void NoHowToPlayPanelAfterSession20()
    {
        // ss.pw already holds 20, so this session is past the limit: the panel stays closed and
        // the toggle unchecked.
        Write("ss.pw", "20\n");
        Run("press Play");

        Assert.Equal("Panels: ", Line("Panels"));
        Assert.False(GameObject.Find("HowToPlay").GetComponent<CustomToggle>().isChecked);
    }
}
