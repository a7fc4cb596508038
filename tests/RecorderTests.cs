/*
 * A share after record, stop and preview raises stars from 3 to 4 and saves them in str.pw. A
 * second share on the same day adds nothing.
 */
using Xunit;

public class RecorderTests : GameTest
{
    [Fact]
    public void AFinishedShareEarnsOneStarAtMostOnceADay()
    {
        Run("press Play", "press Record");
        Assert.Equal("You're recording, tap the REC icon to stop.", Main.ui.messageText.text);

        Run("press StopRecord", "press Preview", "press Share");

        Assert.True(Logged("[replay]"));
        Assert.Equal(4, Main.star);
        Assert.Equal("4", Saved("str.pw").Trim());
        Assert.Equal("Your replay has been successfully shared!", Main.ui.messageText.text);

        Run("press Share");
        Assert.Equal(4, Main.star);
    }
}
