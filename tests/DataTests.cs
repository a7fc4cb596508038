/*
 * Checks that Data writes and reads back a game and the settings. The save test round-trips board,
 * score and rescues through SaveGame and LoadGame. The setting tests write st.pw as three lines
 * (music, sound and a graphic level digit), or leave it out, and read it with LoadSetting.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
    [Fact]
    public void SaveGameThenLoadGameGivesBackBoardScoreAndRescues()
    {
        PlayOnEmptyBoard();
        Lay(LogicalBoard.WATER, 0, 3, 6, 6);
        Lay(LogicalBoard.METAL, 0, 4);
        Main.score.score = 42;
        Main.saveMeLeft = 2;

        Main.data.SaveGame();
        Data.SavedGameData saved = Main.data.LoadGame();

        Assert.Equal(42, saved.score);
        Assert.Equal(2, saved.saveMeLeft);
        Assert.Equal(Main.lb.matrix, saved.matrix);
    }

    [Theory]
    [InlineData("0", Setting.GraphicLevel.Good)]
    [InlineData("1", Setting.GraphicLevel.Beautiful)]
    [InlineData("2", Setting.GraphicLevel.Fantastic)]
    public void LoadSettingReadsMusicSoundAndGraphicLevel(string level, Setting.GraphicLevel expected)
    {
        File.WriteAllText(Path.Combine(dir, "st.pw"), "0\n1\n" + level + "\n");

        Data.SettingData setting = Object.FindObjectOfType<Data>().LoadSetting();

        Assert.False(setting.playMusic);
        Assert.True(setting.playSound);
        Assert.Equal(expected, setting.graphicLevel);
    }

    [Fact]
    public void LoadSettingWithNoFileGivesMusicSoundAndFantastic()
    {
        // The fresh temp folder has no st.pw, so LoadSetting falls back to its defaults.
        Data.SettingData setting = Object.FindObjectOfType<Data>().LoadSetting();

        Assert.True(setting.playMusic && setting.playSound);
        Assert.Equal(Setting.GraphicLevel.Fantastic, setting.graphicLevel);
    }
}
