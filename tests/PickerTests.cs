/*
 * Drives the level picker and the store: which level buttons open, how pad focus links them, how
 * the chapter buttons slide the grid, and how a purchase opens later chapters. Each purchase is
 * tried before and after WrapperCS.MarkPaid.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PickerTests : GameTest
{
    static tk2dUIItem Item(string name) { return Get<tk2dUIItem>(name); }

    [Fact]
    public void ButtonsFollowSavedProgressAndUnlockedOnesStart()
    {
        // Levels 1 to 7 saved unlocked: of the 60 buttons, 7 is enabled, 8 is not, and
        // World1LastLevel becomes 7.
        for (int i = 1; i <= 7; i++) PlayerPrefs.SetInt("level" + i + "Unlocked", 1);
        Go(0);
        Assert.Equal(60, Host.Objects.Count(o => o.GetComponent<LevelButton>() != null));
        Assert.True(Enabled("LevelButton7"));
        Assert.False(Enabled("LevelButton8"));
        Assert.Equal(7, PlayerPrefs.GetInt("World1LastLevel"));
        // Links treat the grid as rows of five and skip locked buttons: 5 and 7 lead right to
        // NextChapterBtn, 6 up to 1, 2 down to 7, and 3 down to nothing.
        Assert.Same(Item("NextChapterBtn"), Item("LevelButton5").neighborRight);
        Assert.Same(Item("LevelButton1"), Item("LevelButton6").neighborAbove);
        Assert.Same(Item("LevelButton7"), Item("LevelButton2").neighborBelow);
        Assert.Null(Item("LevelButton3").neighborBelow);
        Assert.Same(Item("NextChapterBtn"), Item("LevelButton7").neighborRight);
        Assert.Same(Item("BackButton"), Item("LevelButton1").neighborAbove);

        Do("click PlayButton", "wait 1", "click LevelButton8", "wait 1");
        Assert.Equal(1, Application.loadedLevel);
        Do("click LevelButton7", "wait 0.1");
        Assert.Equal(8, Application.loadedLevel);
        Assert.Equal(GameMode.Mode.normal, GameMode.Instance.currentMode);
    }

    [Fact]
    public void ChapterButtonsSlideTheGridAndMoveFocus()
    {
        // NextChapterBtn shifts the grid 120 left, putting button 21 at -24 where button 1 sat,
        // and focus moves to PrevChapterBtn.
        Do("click PlayButton", "wait 1", "click NextChapterBtn", "wait 1");
        Assert.Equal(new Vector3(-24, 0, 0), Pos("LevelButton21"));
        Assert.Equal(new Vector3(-144, 0, 0), Pos("LevelButton1"));
        Assert.Equal("PrevChapterBtn", Focus);
        Assert.Same(Item("LockBtn1"), Item("BackButton").neighborRight);
        Do("pad RightTrigger", "wait 1");
        Assert.Equal(new Vector3(-24, 0, 0), Pos("LevelButton41"));
        Do("click PrevChapterBtn", "wait 1", "pad LeftBumper", "wait 1");
        Assert.Equal(new Vector3(-24, 0, 0), Pos("LevelButton1"));
        Assert.Equal("LevelButton1", Focus);
        Do("pad DPadUp", "pad DPadDown");
        Assert.Equal("LevelButton1", Focus);
    }

    [Fact]
    public void ALockCoversItsChapterOpensTheStoreAndOnlyAPaidPurchaseUnlocks()
    {
        // Level 21, though saved unlocked, opens the store instead of loading, so iapMenuViewed is
        // printed twice, once before for Action1; the store shows over an opaque overlay, focused
        // on the $0.99 button.
        for (int i = 1; i <= 21; i++) PlayerPrefs.SetInt("level" + i + "Unlocked", 1);
        Go(0);
        Do("click PlayButton", "wait 1", "click NextChapterBtn", "wait 1", "pad Action1", "wait 1");
        Assert.Equal("ContentPurchaseButton", Focus);
        Do("key Escape", "wait 1", "click LevelButton21", "wait 1");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(2, Output.Split("action=iapMenuViewed").Length - 1);
        Assert.Equal(1, Get<tk2dSprite>("ForegroundOverlay").color.a);
        Assert.True(Obj("IAPContent").activeSelf);
        Assert.Equal(new Vector3(1, 1, 1), Obj("IAPContent").transform.localScale);
        Assert.Equal("$0.99", Get<tk2dTextMesh>("ContentPurchaseButton").text);
        Assert.Equal("ContentPurchaseButton", Focus);

        // Before MarkPaid, buying prints one refusal and changes neither the lock nor the saved
        // key.
        Do("click LockBtn1", "click ContentPurchaseButton");
        Assert.Single(Output.Split("store: world2 not paid").Skip(1));
        Assert.Equal(0, PlayerPrefs.GetInt("world2Purchased"));
        Assert.True(Obj("LockBtn1").activeSelf);

        // Once paid, buying world2 also saves world3, clears both locks, opens button 41, closes
        // the store with focus on Back and lets 21 load.
        Get<WrapperCS>("Wrapper").MarkPaid("world2");
        Do("click ContentPurchaseButton", "wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("world2Purchased"));
        Assert.Equal(1, PlayerPrefs.GetInt("world3Purchased"));
        Assert.False(Obj("LockBtn1").activeSelf || Obj("LockBtn2").activeSelf);
        Assert.True(Enabled("LevelButton41"));
        Assert.Equal(41, PlayerPrefs.GetInt("World3LastLevel"));
        Assert.False(Obj("IAPContent").activeSelf);
        Assert.Equal(0, Get<tk2dSprite>("ForegroundOverlay").color.a);
        Assert.Equal("BackButton", Focus);
        Do("click LevelButton21", "wait 0.1");
        Assert.Equal(22, Application.loadedLevel);
    }

    [Fact]
    public void BackClosesTheStoreMenu()
    {
        // Escape closes the store but keeps the level screen.
        Do("click PlayButton", "wait 1", "click NextChapterBtn", "wait 1", "click LockBtn1", "wait 1", "key Escape", "wait 1");
        Assert.False(Obj("IAPContent").activeSelf);
        Assert.Equal(new Vector3(0, -70, -10), Pos("MainMenu"));
        Assert.Equal("BackButton", Focus);
    }

    [Fact]
    public void RestoreFromSettingsRestoresOnlyPaidItems()
    {
        // Restore changes nothing until world2 is paid; then it saves it and clears its lock,
        // staying on the settings screen.
        Do("click SettingsButton", "wait 1", "click RestorePurchaseButton");
        Assert.Contains("store: nothing to restore", Output);
        Assert.Equal(0, PlayerPrefs.GetInt("world2Purchased"));

        Get<WrapperCS>("Wrapper").MarkPaid("world2");
        Do("click RestorePurchaseButton", "wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("world2Purchased"));
        Assert.False(Obj("LockBtn1").activeSelf);
        Assert.Equal(new Vector3(110, 5, -10), Pos("MainMenu"));
        Go(0);
        Assert.False(Obj("LockBtn2").activeSelf);
    }

    [Fact]
    public void SettingsToggleSaveAndApply()
    {
        // Each toggle writes its key and applies at once: music off stops the GameMode
        // AudioSource, and sound off silences playSound.
        Do("click SettingsButton", "wait 1", "click MusicSettingButton");
        Assert.Equal(0, PlayerPrefs.GetInt("musicEnabled", 1));
        Assert.False(GameObject.Find("GameMode").GetComponent<AudioSource>().isPlaying);
        Do("click MusicSettingButton");
        Assert.Equal(1, PlayerPrefs.GetInt("musicEnabled", 1));
        Assert.True(GameObject.Find("GameMode").GetComponent<AudioSource>().isPlaying);

        Do("click SoundSettingButton");
        Assert.Equal(0, PlayerPrefs.GetInt("sound", 1));
        AudioManager.Instance.playSound(new AudioClip("Test"), Vector3.zero);
        Assert.DoesNotContain("sound Test", Output);
        Do("click SoundSettingButton");
        AudioManager.Instance.playSound(new AudioClip("Test"), Vector3.zero);
        Assert.Contains("sound Test", Output);
    }
}
