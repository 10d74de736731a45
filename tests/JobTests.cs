/*
 * Plays the game one scripted session per test through Play.Run and checks the text of the
 * snapshots its show commands take, in their order: launch and saved progress, level set-up,
 * opening and marking faces, mistakes and failing, winning and moving between levels, the settings
 * panel and its buttons, the moving models of later levels, and the tutorials of levels 1, 5 and
 * 8. Most runs begin with a 3-second wait, which the launch test shows is enough for the cover to
 * fade and the saved level to load.
 */
using System.Linq;
using Xunit;

/// <summary>One test a feature of the game, through the example as a user plays it.</summary>
public class JobTests
{
    /// <summary>
    /// Before any wait, level 0 sits under the cover but the saved 7 and 12 are already read; three
    /// seconds later level 7 is loaded, open and uncovered.
    /// </summary>
    [Fact]
    public void LaunchReadsProgressFadesTheCoverAndLoadsTheSavedLevel()
    {
        string[] s = Play.Run("show; wait 3; show", "CurrentLevel=7 HightLevel=12 IsFinger=1");
        Assert.Contains("level 0 current=7 highest=12", s[0]);
        Assert.Contains("overlays cover", s[0]);
        Assert.Contains("level 7 current=7 highest=12", s[1]);
        Assert.Contains("isOpen=True", s[1]);
        Assert.Contains("overlays none", s[1]);
    }

    /// <summary>
    /// Level 9 is not free: its set-up shows 03 on the bomb counter, three mistake dots and a
    /// camera size of 4.2, and each face line gives box/side, kind, then open with its number or
    /// hidden.
    /// </summary>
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

    /// <summary>
    /// BoxA/top, clicked with no mode chosen first, opens showing 1; the regex wants exactly one
    /// Keys sound of any type and index, ending the sounds line.
    /// </summary>
    [Fact]
    public void OpeningASafeFaceShowsItsNumberWithTheSpreadAndAKeySound()
    {
        string show = Play.Run("wait 3; show; click BoxA/top; wait 0.5; show", Play.Past)[1];
        Assert.Contains("face BoxA/top Arrow open 1", show);
        Assert.Contains(" spread", show);
        Assert.Matches(@"sounds Keys/Type\d/\d\n", show);
    }

    /// <summary>
    /// After bgLeft selects left mode, clicking the bomb on BoxB/top marks it found; the counter
    /// reads 02 and the number on BoxB/front reads 0.
    /// </summary>
    [Fact]
    public void MarkingABombInLeftModeDropsTheCounterAndRecounts()
    {
        string show = Play.Run("wait 3; click bgLeft; click BoxB/top; wait 0.6; show", Play.Past)[0];
        Assert.Contains("face BoxB/top Bomb found", show);
        Assert.Contains("bombs 02", show);
        Assert.Contains("face BoxB/front Normal open 0", show);
    }

    /// <summary>
    /// On level 9, opening the bomb on BoxB/top is the mistake: s[1], taken at once, has the light
    /// on and the face still hidden, and a second later s[2] shows 2 dots, the Wrong sound and the
    /// light off.
    /// </summary>
    [Fact]
    public void AMistakeFlashesTheLightPlaysTheWrongSoundAndShrinksADot()
    {
        string[] s = Play.Run("wait 3; show; click BoxB/top; show; wait 1; show", "CurrentLevel=9 HightLevel=9");
        Assert.Contains("mistakeLight on", s[1]);
        Assert.Contains("face BoxB/top Bomb hidden", s[1]);
        Assert.Contains("dots 2", s[2]);
        Assert.Contains("sounds Wrong", s[2]);
        Assert.Contains("mistakeLight off", s[2]);
    }

    /// <summary>
    /// Level 9 starts with 3 dots: after a safe open on BoxA/top, three mistakes leave dots 0
    /// without failing, and the fourth fails with SceneFail; three seconds later the level reloads
    /// with 3 dots and BoxA/top hidden again.
    /// </summary>
    [Fact]
    public void AMistakeWithNoDotsLeftFailsAndReloadsTheLevel()
    {
        string mistake = "click BoxB/top; wait 0.5; ";
        string[] s = Play.Run("wait 3; click BoxA/top; " + mistake + mistake + mistake + "wait 1; show; " + mistake + "show; wait 3; show",
            "CurrentLevel=9 HightLevel=9");
        Assert.Contains("dots 0", s[0]);
        Assert.Contains("isFail=False", s[0]);
        Assert.Contains("isFail=True", s[1]);
        Assert.Contains("SceneFail", s[1]);
        Assert.Contains("level 9 current=9", s[2]);
        Assert.Contains("isFail=False", s[2]);
        Assert.Contains("dots 3", s[2]);
        Assert.Contains("face BoxA/top Arrow hidden", s[2]);
    }

    /// <summary>
    /// Opened faces show the number their kind yields here: Arrow 1, Cross 0, Nook 1, while the
    /// Normal face on BoxC/top shows 2.
    /// </summary>
    [Fact]
    public void NumbersFollowTheRuleOfTheirFace()
    {
        string show = Play.Run("wait 3; click BoxA/top; click BoxA/front; click BoxC/front; wait 0.5; show", Play.Past)[0];
        Assert.Contains("face BoxA/top Arrow open 1", show);
        Assert.Contains("face BoxA/front Cross open 0", show);
        Assert.Contains("face BoxC/front Nook open 1", show);
        Assert.Contains("face BoxC/top Normal Current open 2", show);
    }

    /// <summary>
    /// down tip presses without releasing; s[0] expects these four hidden faces lit, and
    /// BoxA/back's line must end right after hidden, so it is not lit; after up no face is lit.
    /// </summary>
    [Fact]
    public void HoldingANumberLightsTheHiddenFacesItCounts()
    {
        string[] s = Play.Run("wait 3; down tip; show; up; show", Play.Past);
        foreach (string face in new[] { "BoxB/top Bomb", "BoxA/top Arrow", "BoxA/front Cross", "BoxC/front Nook" })
            Assert.Contains("face " + face + " hidden lit", s[0]);
        Assert.Contains("face BoxA/back Bomb hidden\n", s[0]);
        Assert.DoesNotContain(" lit", s[1]);
    }

    /// <summary>
    /// Each background side sets the mode and its icon together, so both words must change as one.
    /// </summary>
    [Fact]
    public void ClickingTheBackgroundSwitchesTheClickMode()
    {
        string[] s = Play.Run("wait 3; click bgLeft; show; click bgRight; show", Play.Past);
        Assert.Contains("mode=left icon=left", s[0]);
        Assert.Contains("mode=right icon=right", s[1]);
    }

    /// <summary>
    /// After Play.Solve, the boxes line must end after BoxA, so BoxA is the only box left; its left
    /// face is still hidden and the level is not yet won.
    /// </summary>
    [Fact]
    public void ASolvedBoxIsRemovedAndTheRestStay()
    {
        string show = Play.Run(Play.Solve + "; show", Play.Past)[0];
        Assert.Contains("boxes BoxA\n", show);
        Assert.Contains("face BoxA/left Normal hidden", show);
        Assert.Contains("isWin=False", show);
    }

    /// <summary>
    /// Opening BoxA/left wins: two seconds later the win overlay, light, sound and full volume are
    /// shown, with a camera size of 3.0 to 3.29 by the regex; the tap then loads level 2, saves 2
    /// for both prefs and leaves a win volume below 0.1.
    /// </summary>
    [Fact]
    public void TheLastFaceWinsAndATapLoadsTheNextLevel()
    {
        string[] s = Play.Run(Play.Solve + "; click BoxA/left; wait 2; show; ui panelBG; wait 3; show", Play.Past);
        Assert.Contains("isWin=True", s[0]);
        Assert.Contains("overlays SceneWin", s[0]);
        Assert.Contains("winLight on range 50 intensity 2.5", s[0]);
        Assert.Contains(" Win ", s[0]);
        Assert.Contains("win volume 1", s[0]);
        Assert.Matches(@"camera size 3\.[0-2]\d? ", s[0]);
        Assert.Contains("level 2 current=2 highest=2", s[1]);
        Assert.Contains("prefs CurrentLevel=2 HightLevel=2", s[1]);
        Assert.Contains("isOpen=True", s[1]);
        Assert.Matches(@"win volume 0\.0\d", s[1]);
    }

    /// <summary>
    /// From level 3 with highest 5, next gives 4 and previous gives 3, each saved at once as
    /// CurrentLevel while the highest stays 5.
    /// </summary>
    [Fact]
    public void NextAndPreviousButtonsChangeTheLevelAndSaveIt()
    {
        string[] s = Play.Run("wait 3; ui rightBtn; wait 2.5; show; ui leftBtn; wait 2.5; show", "CurrentLevel=3 HightLevel=5 IsFinger=1");
        Assert.Contains("level 4 current=4 highest=5", s[0]);
        Assert.Contains("CurrentLevel=4", s[0]);
        Assert.Contains("level 3 current=3 highest=5", s[1]);
        Assert.Contains("CurrentLevel=3", s[1]);
    }

    /// <summary>
    /// The icon bar has 50 characters, o for a reached level, * for the current one and . for the
    /// rest, so level 3 of 5 reads oo*oo and 45 dots; the run presses 7, above the highest, then 4
    /// and ends on level 4.
    /// </summary>
    [Fact]
    public void TheSettingsBarOffersTheReachedLevelsAndJumpsToOne()
    {
        string[] s = Play.Run("wait 3; ui settingBtn; wait 1; show; ui 7; ui 4; wait 2.5; show", "CurrentLevel=3 HightLevel=5 IsFinger=1");
        Assert.Contains("icons oo*oo" + new string('.', 45), s[0]);
        Assert.Contains("level 4 current=4 highest=5", s[1]);
        Assert.Contains("icons ooo*o" + new string('.', 45), s[1]);
    }

    /// <summary>
    /// Ten admin clicks on level 2 raise the highest to 50 while the current stays 2; after the
    /// panel is closed and reopened the bar reads o* and 48 o, all 50 reached.
    /// </summary>
    [Fact]
    public void TenClicksOnTheAdminSpriteOnLevel2UnlockEveryLevel()
    {
        string show = Play.Run("wait 3; ui settingBtn; wait 1;" + string.Concat(Enumerable.Repeat(" ui admin;", 10))
            + " ui backgroundBtn; wait 1; ui settingBtn; wait 1; show",
            "CurrentLevel=2 HightLevel=2 IsFinger=1")[0];
        Assert.Contains("current=2 highest=50", show);
        Assert.Contains("icons o*" + new string('o', 48), show);
    }

    /// <summary>
    /// At 0.3 seconds after opening, alpha is a fraction and bombGroup is below 0 with a decimal;
    /// at 0.8 it rests at alpha 1, -110 and -115. Closing reverses this: at 0.3 the settings
    /// overlay is still fading, at 0.8 it is gone with bombGroup at 5 and changeClick at 0.
    /// </summary>
    [Fact]
    public void TheSettingsPanelFadesAndSlidesInAndOut()
    {
        string[] s = Play.Run("wait 3; ui settingBtn; wait 0.3; show; wait 0.5; show; ui backgroundBtn; wait 0.3; show; wait 0.5; show", Play.Past);
        Assert.Matches(@"panel alpha 0\.\d+ bombGroup y -\d+\.\d", s[0]);
        Assert.Contains("panel alpha 1 bombGroup y -110 changeClick y -115", s[1]);
        Assert.Contains("overlays settings", s[2]);
        Assert.Matches(@"panel alpha 0\.\d+ ", s[2]);
        Assert.Contains("overlays none", s[3]);
        Assert.Contains("bombGroup y 5 changeClick y 0", s[3]);
    }

    /// <summary>
    /// One press switches both keys from model2 to model1 and shows mode1 at alpha 0.862; hovering
    /// off gives 0.47, on gives 0.862 again, and Mouse=1 is saved. A new run started with Mouse=1
    /// opens on mode1 at 0.47.
    /// </summary>
    [Fact]
    public void TheMouseButtonTogglesItsPicturesHighlightsOnHoverAndKeepsTheChoice()
    {
        string[] s = Play.Run("wait 3; show; ui settingBtn; wait 1; ui mouseBtn; show; hover mouseBtn off; show; hover mouseBtn on; show", Play.Past);
        Assert.Contains("keys boxModel1/model2 boxModel2/model2\n", s[0]);
        Assert.Contains("mouse mode1 alpha 0.862 (mouseState 1)", s[1]);
        Assert.Contains("keys boxModel1/model1 boxModel2/model1\n", s[1]);
        Assert.Contains("mouse mode1 alpha 0.47 ", s[2]);
        Assert.Contains("mouse mode1 alpha 0.862 ", s[3]);
        Assert.Contains("Mouse=1", s[3]);
        string next = Play.Run("wait 3; ui settingBtn; wait 1; show", Play.Past + " Mouse=1")[0];
        Assert.Contains("mouse mode1 alpha 0.47 (mouseState 1)", next);
    }

    /// <summary>
    /// One press mutes only the music and saves Voice=1; a launch with Voice=3 starts with both
    /// off, and none of the ModelRot sounds that the music test hears at launch appear.
    /// </summary>
    [Fact]
    public void TheVoiceButtonMutesTheMusicAndTheChoiceIsAppliedAtLaunch()
    {
        string show = Play.Run("wait 3; ui settingBtn; wait 1; ui voiceBtn; show", Play.Past)[0];
        Assert.Contains("voice ui_voice02 music off effects on", show);
        Assert.Contains("Voice=1", show);
        string next = Play.Run("wait 3; show", Play.Past + " Voice=3")[0];
        Assert.Contains("music off effects off", next);
        Assert.DoesNotContain("ModelRot", next);
    }

    /// <summary>
    /// The show after exitBtn adds no snapshot, so Run returns a single one, and its text ends with
    /// the quit line.
    /// </summary>
    [Fact]
    public void TheExitButtonQuits()
    {
        string[] s = Play.Run("wait 3; ui settingBtn; wait 1; show; ui exitBtn; show", Play.Past);
        Assert.Single(s);
        Assert.EndsWith("the game quit\n", s[0]);
    }

    /// <summary>
    /// At 0.9 seconds the sounds line holds four ModelRot sounds and nothing else; at 1.2 it holds
    /// only bgm; after settingBtn at 3.2 it holds one Keys/Type1 click numbered 1 to 4.
    /// </summary>
    [Fact]
    public void MusicStartsAfterASecondAfterTheLaunchTicksAndClicksSound()
    {
        string[] s = Play.Run("wait 0.9; show; wait 0.3; show; wait 2; ui settingBtn; show", Play.Past);
        Assert.Matches(@"sounds ModelRot/\d ModelRot/\d ModelRot/\d ModelRot/\d\n", s[0]);
        Assert.Contains("sounds bgm\n", s[1]);
        Assert.Matches(@"sounds Keys/Type1/[1-4]\n", s[2]);
    }

    /// <summary>
    /// FilletLeft turns GameBox to 270 about y, with its button white at 0.3 seconds and orange
    /// (0.8, 0.5, 0.2) once the turn ends; two FilletRight presses add 90 each, 270 + 180 = 450,
    /// shown as 90.
    /// </summary>
    [Fact]
    public void TheFilletButtonsTurnTheWholeModelAQuarterAndComeBackUp()
    {
        string[] s = Play.Run("wait 3; click FilletLeft; wait 0.3; show; wait 1; show; click FilletRight; wait 1; click FilletRight; wait 1; show", Play.Past);
        Assert.Contains("button FilletLeft color (1, 1, 1)", s[0]);
        Assert.Contains("model GameBox pos (0, 0, 0) rot (0, 270, 0)", s[1]);
        Assert.Contains("button FilletLeft color (0.8, 0.5, 0.2)", s[1]);
        Assert.Contains("model GameBox pos (0, 0, 0) rot (0, 90, 0)", s[2]);
        Assert.Contains("sounds ModelRot/", s[2]);
    }

    /// <summary>
    /// RotBtn turns RotGroup to 90 about y, RotPiece ends at (2, -16, -0.5), and the button is
    /// orange again after the second.
    /// </summary>
    [Fact]
    public void TheTurnButtonTurnsItsGroupAQuarter()
    {
        string show = Play.Run("wait 3; click RotBtn; wait 1; show", Play.Past)[0];
        Assert.Contains("model RotGroup pos (2, -16, 0) rot (0, 90, 0)", show);
        Assert.Contains("model RotPiece pos (2, -16, -0.5)", show);
        Assert.Contains("button RotBtn color (0.8, 0.5, 0.2)", show);
    }

    /// <summary>
    /// Slide01L moves the model to z 2 and greys Slide01R to 0.4; pressing the grey Slide01R leaves
    /// the model there, and a second Slide01L returns it to z 0 and Slide01R to orange.
    /// </summary>
    [Fact]
    public void PairedSlideButtonsMoveTheModelOneSideAtATime()
    {
        string[] s = Play.Run("wait 3; click Slide01L; wait 1.2; show; click Slide01R; wait 1.2; show; click Slide01L; wait 1.2; show", Play.Past);
        Assert.Contains("model Slide01Model pos (0, -24, 2)", s[0]);
        Assert.Contains("button Slide01R color (0.4, 0.4, 0.4)", s[0]);
        Assert.Contains("model Slide01Model pos (0, -24, 2)", s[1]);
        Assert.Contains("model Slide01Model pos (0, -24, 0)", s[2]);
        Assert.Contains("button Slide01R color (0.8, 0.5, 0.2)", s[2]);
    }

    /// <summary>
    /// Snapshots follow the first, third and fourth presses: after one, A is at x 2.5 and B at x
    /// -0.5; after three, C is at z 1.5 and A at z -1.5; after four, A is at z -0.5 and C at z 0.5.
    /// </summary>
    [Fact]
    public void TheGroupSliderRunsThroughItsFourStates()
    {
        string press = "click Btn02; wait 1; ";
        string[] s = Play.Run("wait 3; " + press + "show; " + press + press + "show; " + press + "show", Play.Past);
        Assert.Contains("model Piece02A pos (2.5, -32, -0.5)", s[0]);
        Assert.Contains("model Piece02B pos (-0.5, -32, -0.5)", s[0]);
        Assert.Contains("model Piece02C pos (1.5, -32, 1.5)", s[1]);
        Assert.Contains("model Piece02A pos (1.5, -32, -1.5)", s[1]);
        Assert.Contains("model Piece02A pos (1.5, -32, -0.5)", s[2]);
        Assert.Contains("model Piece02C pos (1.5, -32, 0.5)", s[2]);
    }

    /// <summary>
    /// Each of the three clicks gets a second to finish before the next; s[0] checks both moved and
    /// both turned models, and a second Btn03move takes Move03A from z 1 to z -1.
    /// </summary>
    [Fact]
    public void MoveAndTurnButtonsMoveAndTurnTheirModels()
    {
        string[] s = Play.Run("wait 3; click Btn03move; wait 1; click Btn03rotLeft; wait 1; click Btn03rotRight; wait 1; show; click Btn03move; wait 1; show", Play.Past);
        Assert.Contains("model Move03A pos (1, -40, 1)", s[0]);
        Assert.Contains("model Move03B pos (2, -39, 0)", s[0]);
        Assert.Contains("model Rot03A pos (0, -40, 1.5) rot (0, 0, 90)", s[0]);
        Assert.Contains("model Rot03B pos (2, -40, 1.5) rot (270, 0, 0)", s[0]);
        Assert.Contains("model Move03A pos (1, -40, -1)", s[1]);
    }

    /// <summary>
    /// The first press puts A at y -45, B at (-1, -48) and C at z -2; the second puts A at y -46
    /// and C at z -1.
    /// </summary>
    [Fact]
    public void TheToggleButtonMovesThreeModelsOutAndBack()
    {
        string[] s = Play.Run("wait 3; click Btn04; wait 1; show; click Btn04; wait 1; show", Play.Past);
        Assert.Contains("model Model04A pos (1, -45, 0)", s[0]);
        Assert.Contains("model Model04B pos (-1, -48, 0)", s[0]);
        Assert.Contains("model Model04C pos (1, -48, -2)", s[0]);
        Assert.Contains("model Model04A pos (1, -46, 0)", s[1]);
        Assert.Contains("model Model04C pos (1, -48, -1)", s[1]);
    }

    /// <summary>
    /// Btn05left first leaves Rot05L unturned with its button grey at 0.4; after Btn05center moves
    /// Move05L and Move05R, the same press turns Rot05L to 270 about x and the button shows orange.
    /// </summary>
    [Fact]
    public void TheCentreButtonUnlocksTheSideTurns()
    {
        string[] s = Play.Run("wait 3; click Btn05left; wait 1; show; click Btn05center; wait 1.2; click Btn05left; wait 1; show", Play.Past);
        Assert.Contains("model Rot05L pos (0, -54.5, -1) rot (0, 0, 0)", s[0]);
        Assert.Contains("button Btn05left color (0.4, 0.4, 0.4)", s[0]);
        Assert.Contains("model Move05L pos (0, -56, 1.5)", s[1]);
        Assert.Contains("model Move05R pos (2.5, -56, -1)", s[1]);
        Assert.Contains("model Rot05L pos (0, -54.5, -1) rot (270, 0, 0)", s[1]);
        Assert.Contains("button Btn05left color (0.8, 0.5, 0.2)", s[1]);
    }

    /// <summary>
    /// Btn06hL turns rotH to 270 about x with Piece06C at y -62.5; Btn06flip then puts Piece06A at
    /// x 2 and Piece06B at x 0, and Piece06C stays where it was.
    /// </summary>
    [Fact]
    public void SideTurnAndFlipMoveThePiecesInTheCheckBoxes()
    {
        string[] s = Play.Run("wait 3; click Btn06hL; wait 1.2; show; click Btn06flip; wait 1.5; show", Play.Past);
        Assert.Contains("model rotH pos (1, -64, 0) rot (270, 0, 0)", s[0]);
        Assert.Contains("model Piece06C pos (1, -62.5, 0)", s[0]);
        Assert.Contains("model Piece06A pos (2, -64, 0)", s[1]);
        Assert.Contains("model Piece06B pos (0, -64, 0)", s[1]);
        Assert.Contains("model Piece06C pos (1, -62.5, 0)", s[1]);
    }

    /// <summary>
    /// Btn07LR moves Model07L to z 2 and greys its button to 0.3; a second press leaves the model
    /// there, and Btn07LL moves it to x -1 and turns Btn07LR orange again.
    /// </summary>
    [Fact]
    public void SteppedSlidesStopAtTheirLimitsAndGreyTheButton()
    {
        string[] s = Play.Run("wait 3; click Btn07LR; wait 1; show; click Btn07LR; wait 1; show; click Btn07LL; wait 1; show", Play.Past);
        Assert.Contains("model Model07L pos (0, -72, 2)", s[0]);
        Assert.Contains("button Btn07LR color (0.3, 0.3, 0.3)", s[0]);
        Assert.Contains("model Model07L pos (0, -72, 2)", s[1]);
        Assert.Contains("model Model07L pos (-1, -72, 2)", s[2]);
        Assert.Contains("button Btn07LR color (0.8, 0.5, 0.2)", s[2]);
    }

    /// <summary>
    /// After Btn08Left, A, B and C read y -81 and Btn08Right is grey; pressing Btn08Right leaves
    /// all three there, and a second Btn08Left lifts C to -80 and turns Btn08Right orange.
    /// </summary>
    [Fact]
    public void StagedLiftsMoveOneSideAtATime()
    {
        string[] s = Play.Run("wait 3; click Btn08Left; wait 1.6; show; click Btn08Right; wait 1.6; show; click Btn08Left; wait 1.6; show", Play.Past);
        foreach (string m in new[] { "Model08A pos (0, -81, 0)", "Model08B pos (1, -81, 0)", "Model08C pos (2, -81, 0)" })
        {
            Assert.Contains("model " + m, s[0]);
            Assert.Contains("model " + m, s[1]);
        }
        Assert.Contains("button Btn08Right color (0.4, 0.4, 0.4)", s[0]);
        Assert.Contains("model Model08C pos (2, -80, 0)", s[2]);
        Assert.Contains("button Btn08Right color (0.8, 0.5, 0.2)", s[2]);
    }

    /// <summary>
    /// Five presses 1.2 seconds apart give two word pairs, a flip to (0, 180, 180), a flip back to
    /// (0, 0, 0), then a third pair, each pair read as a top and a side line of letters.
    /// </summary>
    [Fact]
    public void TheLastLevelKeyShowsWordsFlipsTheModelAndCycles()
    {
        string press = "click btn_left; wait 1.2; show; ";
        string[] s = Play.Run("wait 3; " + press + press + press + press + press, Play.Past);
        Assert.Contains("letters top THX~FOR side SUPPORT", s[0]);
        Assert.Contains("letters top CREATOR side ~~~PONY", s[1]);
        Assert.Contains("model LastModel pos (0, -88, 0) rot (0, 180, 180)", s[2]);
        Assert.Contains("model LastModel pos (0, -88, 0) rot (0, 0, 0)", s[3]);
        Assert.Contains("letters top THX~FOR side PLAYING", s[4]);
    }

    /// <summary>
    /// With no prefs the mouse is disabled; at 4.5 seconds the finger overlay is up, a click leaves
    /// BoxA/top hidden and one tap does not clear it. A second tap five seconds later frees the
    /// mouse, clears the overlay and saves IsFinger=1, and a run started with IsFinger=1 shows
    /// neither.
    /// </summary>
    [Fact]
    public void TheFingerTutorialHoldsInputOnLevel1UntilDismissedOnce()
    {
        string[] s = Play.Run("wait 3; show; wait 1.5; click BoxA/top; ui uiFinger/panelBG; show; wait 5; ui uiFinger/panelBG; wait 1; show");
        Assert.Contains("mouseDisable=True", s[0]);
        Assert.Contains("overlays finger", s[1]);
        Assert.Contains("face BoxA/top Arrow hidden", s[1]);
        Assert.Contains("mouseDisable=False", s[2]);
        Assert.Contains("overlays none", s[2]);
        Assert.Contains("IsFinger=1", s[2]);
        string next = Play.Run("wait 5; show", "IsFinger=1")[0];
        Assert.Contains("mouseDisable=False", next);
        Assert.Contains("overlays none", next);
    }

    /// <summary>
    /// On level 5 the mouse is disabled with UICourse up at 2 seconds, and BoxB/top is lit at 6; at
    /// 13 the mouse is free and both tips are up, yet the click leaves BoxA/top hidden until tip is
    /// clicked, after which the same click opens it and IsTip=1 is saved.
    /// </summary>
    [Fact]
    public void Level5PlaysTheCourseRepeatsTipsAndWaitsForTheTipNumber()
    {
        string[] s = Play.Run("wait 2; show; wait 4; show; wait 7; click BoxA/top; show; click tip; click BoxA/top; wait 0.5; show",
            "CurrentLevel=5 HightLevel=5 IsFinger=1");
        Assert.Contains("mouseDisable=True", s[0]);
        Assert.Contains(" UICourse", s[0]);
        Assert.Contains("face BoxB/top Bomb hidden lit", s[1]);
        Assert.Contains("mouseDisable=False", s[2]);
        Assert.Contains("overlays UITip1 UITip2", s[2]);
        Assert.Contains("face BoxA/top Arrow hidden", s[2]);
        Assert.Contains("face BoxA/top Arrow open 1", s[3]);
        Assert.Contains("IsTip=1", s[3]);
    }

    /// <summary>
    /// Level 8 shows dotBG at 2 seconds; by 9 it is gone, with 3 dots and isDot=1, and a run
    /// started with isDot=1 shows no dotBG.
    /// </summary>
    [Fact]
    public void Level8IntroducesTheMistakeDotsOnce()
    {
        string[] s = Play.Run("wait 2; show; wait 7; show", "CurrentLevel=8 HightLevel=8 IsFinger=1");
        Assert.Contains(" dotBG", s[0]);
        Assert.Contains("overlays none", s[1]);
        Assert.Contains("dots 3", s[1]);
        Assert.Contains("isDot=1", s[1]);
        Assert.DoesNotContain("dotBG", Play.Run("wait 2; show", "CurrentLevel=8 HightLevel=8 IsFinger=1 isDot=1")[0]);
    }
}
