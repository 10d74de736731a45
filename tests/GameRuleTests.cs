/*
 * Plays scripted sessions through Play.Run and reads the snapshots the show commands produce, here
 * at the edges of level navigation, winning level 50, free levels, the voice cycle, the admin
 * unlock and the win-screen sounds. Level waits 3 seconds before the command and 2.5 after it,
 * then keeps only the first line of the first snapshot, which carries the level numbers.
 */
using System.Linq;
using Xunit;

/// <summary>The rules the game's features rest on, at their edges, through the example.</summary>
public class GameRuleTests
{
    /// <summary>
    /// Adding IsFinger=1 keeps out the finger tutorial, which JobTests shows disabling the mouse on
    /// a fresh start until it is dismissed.
    /// </summary>
    static string Level(string prefs, string commands)
    {
        return Play.Run("wait 3; " + commands + "; wait 2.5; show", prefs + " IsFinger=1")[0].Split('\n')[0];
    }

    /// <summary>
    /// From 50 with highest 50, next wraps to 1, and from 1, previous wraps to 50; with highest 49,
    /// previous from 1 stays at 1, and with highest 4, next from 4 stays at 4.
    /// </summary>
    [Fact]
    public void NavigationWrapsBothWaysAndStopsAtTheHighestLevel()
    {
        Assert.Equal("level 1 current=1 highest=50", Level("CurrentLevel=50 HightLevel=50", "ui rightBtn"));
        Assert.Equal("level 50 current=50 highest=50", Level("CurrentLevel=1 HightLevel=50", "ui leftBtn"));
        Assert.Equal("level 1 current=1 highest=49", Level("CurrentLevel=1 HightLevel=49", "ui leftBtn"));
        Assert.Equal("level 4 current=4 highest=4", Level("CurrentLevel=4 HightLevel=4", "ui rightBtn"));
    }

    /// <summary>
    /// ui panelBG is the tap on the win screen that JobTests shows loading the next level; after
    /// level 50, that next level is 1, and HightLevel stays 50 both on screen and in the saved
    /// prefs.
    /// </summary>
    [Fact]
    public void WinningLevel50GoesBackToLevel1AndKeepsTheHighestAt50()
    {
        string[] s = Play.Run(Play.Solve + "; click BoxA/left; wait 2; ui panelBG; wait 3; show", "CurrentLevel=50 HightLevel=50 IsFinger=1");
        Assert.Contains("level 1 current=1 highest=50", s[0]);
        Assert.Contains("prefs CurrentLevel=1 HightLevel=50", s[0]);
    }

    /// <summary>
    /// Five mistakes, half a second apart, neither fail this level nor raise an overlay, whereas
    /// level 9 in JobTests fails on the fourth once its three dots are gone.
    /// </summary>
    [Fact]
    public void MistakesOnAFreeLevelCostNothing()
    {
        string mistake = "click BoxB/top; wait 0.5; ";
        string show = Play.Run("wait 3; " + string.Concat(Enumerable.Repeat(mistake, 5)) + "wait 3; show", Play.Past)[0];
        Assert.Contains("isFree=True isWin=False isFail=False", show);
        Assert.Contains("overlays none", show);
        Assert.Contains("level 1 current=1", show);
    }

    /// <summary>
    /// s[0] to s[3] follow one press each and run music off, effects off, both off, then both on
    /// with Voice=0 saved; s[2] also has no sound from its own press, and s[4] has the mouseBtn
    /// click once effects are back.
    /// </summary>
    [Fact]
    public void TheVoiceButtonCyclesFourStatesAndMutedEffectsStaySilent()
    {
        string press = "ui voiceBtn; show; ";
        string[] s = Play.Run("wait 3; ui settingBtn; wait 1; " + press + press + press + press + "ui mouseBtn; show", Play.Past);
        Assert.Contains("voice ui_voice02 music off effects on", s[0]);
        Assert.Contains("voice ui_voice03 music on effects off", s[1]);
        Assert.Contains("voice ui_voice04 music off effects off", s[2]);
        Assert.Contains("sounds none", s[2]);
        Assert.Contains("voice ui_voice01 music on effects on", s[3]);
        Assert.Contains("Voice=0", s[3]);
        Assert.Matches(@"sounds Keys/Type1/\d\n", s[4]);
    }

    /// <summary>
    /// Nine admin clicks on level 2 and ten on level 3 both leave the highest level as it was;
    /// JobTests adds the case of ten clicks on level 2.
    /// </summary>
    [Fact]
    public void TheAdminUnlockTakesTenClicksOnLevel2Only()
    {
        string clicks = "ui settingBtn; wait 1;" + string.Concat(Enumerable.Repeat(" ui admin;", 9));
        Assert.Contains("current=2 highest=2", Play.Run("wait 3; " + clicks + " show", "CurrentLevel=2 HightLevel=2 IsFinger=1")[0]);
        Assert.Contains("current=3 highest=3", Play.Run("wait 3; " + clicks + " ui admin; show", "CurrentLevel=3 HightLevel=3 IsFinger=1")[0]);
    }

    [Fact]
    public void TheWinScreenKeepsOnlyTheFirstQueuedSound()
    {
        string mistakes = "click BoxA/left; click BoxB/back; click BoxC/back; ";
        string opens = "click BoxA/left; click BoxB/back; click BoxC/back; ";
        // string.Replace leaves Solve unchanged if this exact text is missing from it, so it must
        // match Play.Solve verbatim; s[0] is taken where the removed part would have run, and s[1]
        // after the win, with the whole sounds line matched.
        string commands = Play.Solve.Replace("click bgRight; click BoxB/back; click BoxC/back; wait 1", "show; ")
            + mistakes + "click bgRight; " + opens + "wait 2; show";
        string[] s = Play.Run(commands, Play.Past);
        Assert.Contains("isWin=True", s[1]);
        Assert.Contains("\nsounds Win Wrong Wrong\n", s[1]);
    }
}
