/*
 * Moves between the main menu's screens and checks where the MainMenu object slides: Main is the
 * start screen and Down the level screen, with settings at x 110 and about at x -110. Touch
 * clicks, pad buttons and the Escape key are all fed through Do.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    static readonly Vector3 Main = new Vector3(0, 5, -10), Down = new Vector3(0, -70, -10);

    [Fact]
    public void StartKeepsTheGameObjectsAndPlaysTheLastWorldsMusic()
    {
        // Begins from scene 0 with lastWorldPlayed 3, which picks the winter music; after level 5
        // loads, the same Wrapper is found and lastWorldPlayed becomes 1.
        Host.Begin(0);
        PlayerPrefs.SetInt("lastWorldPlayed", 3);
        Program.Wait(1);
        GameObject wrapper = GameObject.Find("Wrapper");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Contains("music plays WinterMusic", Output);

        Go(5);
        Assert.Equal(6, Application.loadedLevel);
        Assert.Same(wrapper, GameObject.Find("Wrapper"));
        Assert.NotNull(GameObject.Find("GameMode"));
        Assert.Equal(1, PlayerPrefs.GetInt("lastWorldPlayed"));
    }

    [Fact]
    public void ScreensChangeByTouch()
    {
        Do("click PlayButton", "wait 1");
        Assert.Equal(Down, Pos("MainMenu"));
        Assert.Equal(0, Pos("LevelButton1").y);
        Do("click BackButton", "wait 1");
        Assert.Equal(Main, Pos("MainMenu"));
        Do("click HardcoreButton", "wait 1");
        Assert.Equal(new Vector3(0, -85, 0), Pos("HardcoreLevelButtons"));
        Do("click BackButton", "wait 1", "click SettingsButton", "wait 1");
        Assert.Equal(new Vector3(110, 5, -10), Pos("MainMenu"));
        Assert.Equal(new Vector3(-35, 12, 0), Pos("MusicSettingText"));
        Do("click BackButton", "wait 1", "click AboutButton", "wait 1");
        Assert.Equal(new Vector3(-110, 5, -10), Pos("MainMenu"));
        Do("click BackButton", "wait 1");
        Assert.Equal(Main, Pos("MainMenu"));
    }

    [Fact]
    public void ScreensChangeByPadAndBackWinsOverBumpers()
    {
        // Each bumper slides one screen its way and each trigger returns to Main; Action2, Start,
        // Back and Escape each return from About.
        Do("pad RightBumper", "wait 1");
        Assert.Equal(new Vector3(110, 5, -10), Pos("MainMenu"));
        Do("pad LeftTrigger", "wait 1", "pad LeftBumper", "wait 1");
        Assert.Equal(new Vector3(-110, 5, -10), Pos("MainMenu"));
        Do("pad RightTrigger", "wait 1");
        Assert.Equal(Main, Pos("MainMenu"));
        foreach (string back in new[] { "pad Action2", "pad Start", "pad Back", "key Escape" })
        {
            Do("click AboutButton", "wait 1", back, "wait 1");
            Assert.Equal(Main, Pos("MainMenu"));
        }
        // With Action2 pressed in the same step, back wins and RightBumper leaves the menu on
        // Main.
        InControl.InputManager.ActiveDevice.Action2.Press();
        Do("pad RightBumper", "wait 1");
        Assert.Equal(Main, Pos("MainMenu"));
    }

    [Fact]
    public void FocusFollowsTheLinksAndAction1Clicks()
    {
        // Focus moves along each item's links: up then right reaches Settings, and left, down,
        // down reaches Hardcore, which Action1 clicks.
        Do("pad DPadUp", "pad DPadRight");
        Assert.Equal("SettingsButton", Focus);
        Do("pad DPadLeft", "pad DPadDown", "pad DPadDown");
        Assert.Equal("HardcoreButton", Focus);
        Do("pad Action1", "wait 1");
        Assert.Equal(new Vector3(0, -85, 0), Pos("HardcoreLevelButtons"));
        Assert.Equal("BackButton", Focus);
    }
}
