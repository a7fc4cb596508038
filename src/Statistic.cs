/*
 * Keeps the final score, per-size match counts and best combo in static fields, shows them in the
 * game-over texts, and writes them to and reads them from a space-separated string.
 */
using UnityEngine;

using UnityEngine.UI;

public class Statistic : MonoBehaviour
{
    public static int totalScore;
    public static int match3;
    public static int match4;
    public static int match5;
    public static int match6;
    public static int highestCombo;
    public Text scoreText;
    public Text bestScoreTextGameOver;
    public Text match3Text;
    public Text match4Text;
    public Text match5Text;
    public Text match6Text;
    public Text highestComboText;
    
    public void Awake()
    {
    }

    public void Combo(int c)
    {
        if (c > highestCombo)
            highestCombo = c;
    }

    public void Match(int m)
    {
        // Matches of 3, 4 and 5 are counted separately, 6 or more all go to match6, and a value
        // below 3 changes nothing.
        if (m == 3)
            match3++;
        else if (m == 4)
            match4++;
        else if (m == 5)
            match5++;
        else if (m >= 6)
            match6++;
    }

    public void GetTotalScore()
    {
        totalScore = Main.score.score;

    }

    public void ToGUI()
    {
        // totalScore is refreshed from Main.score before display, replacing any value Parse
        // loaded.
        GetTotalScore();
        scoreText.text = totalScore.ToString();
        bestScoreTextGameOver.text = Main.data.GetBest().ToString();
        match3Text.text = match3.ToString();
        match4Text.text = match4.ToString();
        match5Text.text = match5.ToString();
        match6Text.text = match6.ToString();
        highestComboText.text = highestCombo.ToString();
    }

    public override string ToString()
    {
        // The field order must match Parse. For example, a score of 1200 with four 3-matches, two
        // 4-matches, no 5-matches, one 6-match and a best combo of 3 gives "1200 4 2 0 1 3".
        return string.Format("{0} {1} {2} {3} {4} {5}", totalScore, match3, match4, match5, match6, highestCombo);
    }
    public void Parse(string s)
    {
        // An empty string leaves every counter at its current value.
        if (s == string.Empty) 
        {
            return;
        }
        var fields = s.Split(' ');
        totalScore = int.Parse(fields[0]);
        match3 = int.Parse(fields[1]);
        match4 = int.Parse(fields[2]);
        match5 = int.Parse(fields[3]);
        match6 = int.Parse(fields[4]);
        highestCombo = int.Parse(fields[5]);
    }
}
