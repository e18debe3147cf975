/*
 * Plays single levels through the scripted commands that Do hands to Program.Run, then checks
 * positions, saved PlayerPrefs keys and printed lines. A level's scene index is its number plus
 * one, and the main menu is scene 1, so Go(5) leaves Application.loadedLevel at 6. Most waits give
 * a move or a menu slide time to finish before the assert.
 */
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    static readonly GameMode.Mode Hard = GameMode.Mode.hardcore;

    [Fact]
    public void HardModeUnlocksWithFullHeartsAndRunsTheChapter()
    {
        // Full hearts on levels 1 to 19 give 19/20: the hardcore button stays disabled, and
        // clicking it leaves the menu loaded.
        FullHearts(1, 19);
        Go(0);
        Assert.False(Enabled("Chp1HardcoreBtn"));
        Assert.Equal("19/20", Get<tk2dTextMesh>("Chp1UnlockProgressText").text);
        Do("click Chp1HardcoreBtn");
        Assert.Equal(1, Application.loadedLevel);

        // With all 20 levels full and saved progress 4, the menu offers level 5, which loads as
        // scene 6 in hardcore.
        FullHearts(20, 20);
        PlayerPrefs.SetInt("Ch1HardcoreLastLevelComplete", 4);
        Go(0);
        Assert.Equal("5", Get<tk2dTextMesh>("Chp1NextLevelText").text);
        Do("click HardcoreButton", "wait 1");
        Assert.Equal("Chp1HardcoreBtn", Focus);
        Do("click Chp1HardcoreBtn", "wait 0.1");
        Assert.Equal(6, Application.loadedLevel);
        Assert.Equal(Hard, GameMode.Instance.currentMode);

        // Two hearts leave the hardcore progress at 4; finishing again with all three saves 5, the
        // level just played.
        Finish(2);
        Assert.Equal(4, PlayerPrefs.GetInt("Ch1HardcoreLastLevelComplete"));
        Finish(3);
        Assert.Equal(5, PlayerPrefs.GetInt("Ch1HardcoreLastLevelComplete"));
        Do("click NextBtn", "wait 1");
        Assert.Equal(7, Application.loadedLevel);

        // Clearing level 20 in hardcore marks the chapter complete, resets the progress to 0 and
        // returns to the menu with its full heart shown.
        Go(20, Hard);
        Finish();
        Assert.Equal(1, PlayerPrefs.GetInt("Ch1HardcoreComplete"));
        Assert.Equal(0, PlayerPrefs.GetInt("Ch1HardcoreLastLevelComplete"));
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Obj("Chp1FullHeart").activeSelf);
    }

    [Fact]
    public void TouchControlsMoveTurnAndLiftTheCharacters()
    {
        // With the girl's input reversed, one right press moves the boy from -10 to about -7.5 and
        // the girl from 10 to about 7.5, facing left.
        Go(1);
        Get<SimpleCharacterInput>("GirlCharacter").reverseInput = true;
        Do("hold RightBtn", "wait 0.5");
        Assert.Equal(-7.5f, Pos("BoyCharacter").x, 0.3);
        Assert.Equal(7.5f, Pos("GirlCharacter").x, 0.3);
        Assert.True(Obj("GirlCharacter").transform.localScale.x < 0);
        // With both held the boy keeps going right; left takes over, and turns him, only once
        // right is released.
        Do("hold LeftBtn", "wait 0.5");
        Assert.Equal(-5, Pos("BoyCharacter").x, 0.3);
        Do("release RightBtn", "wait 0.5");
        Assert.Equal(-7.5f, Pos("BoyCharacter").x, 0.3);
        Assert.True(Obj("BoyCharacter").transform.localScale.x < 0);

        // The jump reaches about y 2 with no wait and is back at 0 a second later.
        Do("release LeftBtn", "hold JumpBtn");
        Assert.Equal(2, Pos("BoyCharacter").y, 0.3);
        Do("wait 1");
        Assert.Equal(0, Pos("BoyCharacter").y);
        Do("release JumpBtn", "hold LeftBtn", "key R", "wait 0.1");
        Assert.Equal(-10, Pos("BoyCharacter").x);
    }

    [Fact]
    public void ControlsGoOffAtTheLevelsEnd()
    {
        // After the finish the controls are off and the touch buttons sit at y -20, so holding
        // right leaves the boy at -10.
        Go(1);
        Finish();
        Assert.False(Get<SimpleCharacterInput>("BoyCharacter").controlsEnabled);
        Assert.Equal(new Vector3(0, -20, 0), Pos("TouchControls"));
        Do("hold RightBtn", "wait 0.5");
        Assert.Equal(-10, Pos("BoyCharacter").x);
    }

    [Fact]
    public void ActivatorsDrivePlatformsUntilTheLastHitBoxLeaves()
    {
        // The platform stays out at x 5 while any character is inside, and returns to 0 with its
        // particles stopped only when the last one leaves.
        Go(1);
        Do("enter PlatformActivator BoyCharacter", "enter PlatformActivator GirlCharacter", "wait 2");
        Assert.Equal(5, Pos("Platform").x, 0.1);
        Assert.True(Get<ParticleSystem>("Platform").isPlaying);
        Do("exit PlatformActivator BoyCharacter", "wait 2");
        Assert.Equal(5, Pos("Platform").x, 0.1);
        Do("exit PlatformActivator GirlCharacter", "wait 2");
        Assert.Equal(0, Pos("Platform").x, 0.1);
        Assert.False(Get<ParticleSystem>("Platform").isPlaying);

        // Switched to vertical, it waits at y 0 until one character enters.
        Get<ActivatedPlatform2D>("Platform").movementAxis = ActivatedPlatform2D.Direction.vertical;
        Do("wait 2");
        Assert.Equal(0, Pos("Platform").y, 0.1);
        Do("enter PlatformActivator BoyCharacter", "wait 2");
        Assert.Equal(5, Pos("Platform").y, 0.1);
    }

    [Fact]
    public void BothCharactersOnTheFinishCompleteTheLevel()
    {
        Go(10);
        Do("enter Heart1 GirlCharacter", "wait 0.5");
        Assert.Equal(new Vector3(1, 1, 1), Obj("HeartPiece1").transform.localScale);
        Assert.Equal(Vector3.zero, Obj("HeartPiece2").transform.localScale);
        Do("enter Heart2 BoyCharacter", "enter Heart3 BoyCharacter", "wait 2");
        Assert.Equal(1, Get<tk2dSprite>("HeartGlow").color.a);

        // Completion needs both on the finish: only then are the completion, the unlock of level
        // 11, the hearts, the achievement and the analytics line written.
        Do("enter FinishZone BoyCharacter", "wait 0.5");
        Assert.Equal(0, PlayerPrefs.GetInt("level10complete"));
        Do("enter FinishZone GirlCharacter", "wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("level10complete"));
        Assert.Equal(1, PlayerPrefs.GetInt("level11Unlocked"));
        Assert.Equal(new[] { true, true, true }, PlayerPrefsX.GetBoolArray("level10heartScore", false, 3));
        Assert.Contains("achievement published: the_honeymoon_phase+100", Output);
        Assert.Contains("action=completedLevelNormal label=level10 value=3", Output);
        Assert.Equal(new Vector3(0.03f, 0, 0), Pos("NextBtn"));
        Assert.Equal("NextBtn", Focus);
        Assert.False(Obj("BoyArrow").activeSelf);

        // Replaying with one heart keeps the stored score of three.
        Go(10);
        Finish(1);
        Assert.Equal(new[] { true, true, true }, PlayerPrefsX.GetBoolArray("level10heartScore", false, 3));
    }

    [Fact]
    public void HardModeFinishOpensOnlyWithAllHearts()
    {
        // In hardcore, both on the finish with two hearts completes nothing; the third heart,
        // taken while they stand there, finishes the level and saves 3 without leaving scene 4.
        Go(3, Hard);
        Do("enter Heart1 BoyCharacter", "enter Heart2 BoyCharacter", "enter FinishZone BoyCharacter", "enter FinishZone GirlCharacter", "wait 1");
        Assert.Equal(0, PlayerPrefs.GetInt("Ch1HardcoreLastLevelComplete"));
        Do("enter Heart3 BoyCharacter", "wait 1");
        Assert.Equal(3, PlayerPrefs.GetInt("Ch1HardcoreLastLevelComplete"));
        Assert.Equal(new Vector3(-0.03f, 0, 0), Pos("QuitBtn"));
        Assert.Equal(new Vector3(-0.08f, 0, 0), Pos("RetryBtn"));
        Assert.Equal(4, Application.loadedLevel);
    }

    [Fact]
    public void CompletionMenuRetriesGoesOnAndQuits()
    {
        Go(5);
        Finish();
        Do("click RetryBtn", "wait 1");
        Assert.Equal(6, Application.loadedLevel);
        Finish();
        Do("click NextBtn", "wait 1");
        Assert.Equal(7, Application.loadedLevel);
        Finish();
        Do("click QuitBtn", "wait 1");
        Assert.Equal(1, Application.loadedLevel);

        // After level 20 focus starts on Quit, and Next, by click or by pad, leaves scene 21
        // loaded; after level 25 Next goes to the menu.
        Go(20);
        Finish();
        Assert.Equal(new Vector3(-0.08f, 0, 0), Pos("NextBtn"));
        Assert.Equal(new Vector3(0.03f, 0, 0), Pos("RetryBtn"));
        Assert.Equal("QuitBtn", Focus);
        Do("click NextBtn", "wait 1");
        Assert.Equal(21, Application.loadedLevel);
        Do("pad DPadRight", "pad Action1", "wait 1");
        Assert.Equal(21, Application.loadedLevel);

        Go(25);
        Finish();
        Do("click NextBtn", "wait 1");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void MeltTriggerFreesEveryFrozenCharacterOnce()
    {
        // The frozen girl starts under IceBlock and stays at x 10 while right is held.
        Go(41);
        Assert.Equal("IceBlock", Obj("GirlCharacter").transform.parent.name);
        Do("hold RightBtn", "wait 0.5", "release RightBtn");
        Assert.Equal(10, Obj("GirlCharacter").transform.position.x);
        // One entry frees both characters and hides the block and the trigger; a second entry
        // fails because the trigger is inactive.
        Do("enter MeltTrigger BoyCharacter");
        Assert.Null(Obj("GirlCharacter").transform.parent);
        Assert.False(Obj("IceBlock").activeSelf);
        Assert.False(Obj("MeltTrigger").activeSelf);
        Assert.False(Get<ParticleSystem>("Sparks").loop);
        Assert.Null(Obj("BoyCharacter").transform.parent);
        Do("hold RightBtn", "wait 0.5");
        Assert.Equal(12.5f, Obj("GirlCharacter").transform.position.x, 0.3);
        Do("enter MeltTrigger BoyCharacter");
        Assert.Contains("error: no active object MeltTrigger", Output);
    }

    [Fact]
    public void CamerasMergeWhenCloseSplitWhenApartAndStopOnGameOver()
    {
        // Placing the girl 110 units from the boy splits the view; after OnGameOver the cameras
        // and the split line stop following.
        Go(1);
        Assert.False(Obj("SplitLine").activeSelf);
        Obj("GirlCharacter").transform.position = new Vector3(100, 0, 0);
        Do("wait 0.1");
        Assert.True(Obj("SplitLine").activeSelf);
        Do("wait 8");
        Assert.Equal(-10, Obj("LeftCamera").transform.position.x, 0.5);
        Assert.Equal(100, Obj("RightCamera").transform.position.x, 0.5);
        Get<CameraMerger>("CameraMerger").OnGameOver();
        Obj("GirlCharacter").transform.position = new Vector3(10, 0, 0);
        Do("wait 1");
        Assert.True(Obj("SplitLine").activeSelf);
        Assert.Equal(100, Obj("RightCamera").transform.position.x, 0.5);
    }

    [Fact]
    public void PauseAndLevelViewSlideTheTitleBar()
    {
        // Load, not Go, so the language is set before the title bar starts; level 25 shows as 2 -
        // 5.
        Load(25);
        Get<LevelTitleBar>("LevelTitleBar").localizer.setLanguage("Japanese");
        Do("wait 0.1");
        Assert.Equal("レベル 2 - 5", Get<tk2dTextMesh>("LevelTitleBar").text);
        Assert.Same(Get<LevelTitleBar>("LevelTitleBar").localizer.japFont, Get<tk2dTextMesh>("LevelTitleBar").font);

        // Escape pauses with the bar at zero; the first LevelViewer click and Start resume time
        // without moving it, and the next click slides it to -2.5.
        Do("key Escape", "wait 1");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(Vector3.zero, Pos("LevelTitleBar"));
        Do("click LevelViewer", "pad Start", "wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(Vector3.zero, Pos("LevelTitleBar"));
        Do("click LevelViewer", "wait 1");
        Assert.Equal(new Vector3(-2.5f, 0, 0), Pos("LevelTitleBar"));

        // After the finish, Escape and LevelViewer change neither.
        Finish();
        Do("key Escape", "click LevelViewer", "wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new Vector3(-2.5f, 0, 0), Pos("LevelTitleBar"));
    }
}
