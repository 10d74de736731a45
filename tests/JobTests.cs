using Xunit;

public class JobTests
{
    [Fact]
    public void LevelSetUpCountsFacesSplitsThemAndRollsTheCounterIn()
    {
        string show = Play.Run("wait 3; show", "CurrentLevel=9 HightLevel=9")[0];
        Assert.Contains("level 9 current=9 highest=9", show);
        Assert.Contains("isFree=False", show);
        Assert.Contains("bombs 03 dots 3", show);
        Assert.Contains("face BoxB/front Normal open 1", show);
        Assert.Contains("face BoxC/top Normal Current open 2", show);
        Assert.Contains("face BoxA/top Arrow hidden", show);
        Assert.Contains("camera size 4.2 ", show);
    }
}
