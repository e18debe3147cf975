/*
 * Checks the rules behind achievements, chapter music, localized text and level decor by counting
 * printed lines; Count gives exact occurrences, so each assert pins how many times something was
 * published.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests : GameTest
{
    int Count(string text) { return Output.Split(text).Length - 1; }

    [Fact]
    public void AchievementsFollowTheirRules()
    {
        AchievementManager achievements = AchievementManager.Instance;
        Do("click AchievementButton");
        Assert.Contains("achievements shown", Output);

        // Jumps count within one load: 50 before a reload and 1 after publish nothing, and 50 more
        // in that load publish jump_for_joy once.
        Go(1);
        for (int i = 0; i < 50; i++) achievements.OnPlayerJump();
        Go(1);
        achievements.OnPlayerJump();
        Assert.Equal(0, Count("jump_for_joy"));
        for (int i = 0; i < 50; i++) achievements.OnPlayerJump();
        Assert.Equal(1, Count("achievement published: jump_for_joy+100"));

        // The tenth restart publishes commitment; the ninth does not.
        for (int i = 0; i < 9; i++) Do("key R", "wait 0.1");
        Assert.Equal(0, Count("commitment"));
        Do("key R", "wait 0.1");
        Assert.Equal(1, Count("commitment+100"));

        // Deaths 0.1 s apart on level 1 publish nothing; back-to-back deaths of both on level 41
        // publish both awards once.
        achievements.OnPlayerDeath(Obj("BoyCharacter"));
        Do("wait 0.1");
        achievements.OnPlayerDeath(Obj("GirlCharacter"));
        Go(41);
        achievements.OnPlayerDeath(Obj("BoyCharacter"));
        Assert.Equal(0, Count("ill_follow_you_anywhere") + Count("cold_hearted"));
        achievements.OnPlayerDeath(Obj("GirlCharacter"));
        Assert.Equal(1, Count("ill_follow_you_anywhere+100"));
        Assert.Equal(1, Count("cold_hearted+100"));

        // Landings 3 and 4 s after both take off publish love_gives_youwings.
        achievements.ReportCharacterLeftGround(Obj("BoyCharacter"));
        achievements.ReportCharacterLeftGround(Obj("GirlCharacter"));
        Do("wait 3");
        achievements.ReportCharacterLanded(Obj("GirlCharacter"));
        Do("wait 1");
        achievements.ReportCharacterLanded(Obj("BoyCharacter"));
        Assert.Equal(1, Count("love_gives_youwings+100"));
    }

    [Fact]
    public void LevelAndChapterAchievementsFollowTheScore()
    {
        // No hearts gives heartless; with all hearts full, level 3 gives all_your_lovin once over
        // two finishes.
        Go(2);
        Finish(0);
        Assert.Equal(1, Count("heartless+100"));
        FullHearts(1, 60);
        Go(3);
        Finish();
        Go(3);
        Finish();
        Assert.Equal(1, Count("all_your_lovin+100"));
        Assert.Equal(1, Count("heartless+100"));

        // With only Ch2HardcoreComplete set, level 60 in hardcore gives unbreakable_love but not
        // old_married_couple, which follows once Ch1 is set too and level 40 is cleared.
        PlayerPrefs.SetInt("Ch2HardcoreComplete", 1);
        Go(60, GameMode.Mode.hardcore);
        Finish();
        Assert.Equal(1, Count("unbreakable_love+100"));
        Assert.Equal(0, Count("old_married_couple"));
        PlayerPrefs.SetInt("Ch1HardcoreComplete", 1);
        Go(40, GameMode.Mode.hardcore);
        Finish();
        Assert.Equal(1, Count("old_married_couple+100"));
    }

    [Fact]
    public void EachChapterPlaysItsMusicOnLevelLoads()
    {
        // Music plays once on entering a chapter and not again within it, and the last chapter
        // played is saved as 3; switching sound off between the two hearts leaves one HeartSound.
        Go(1);
        Go(35);
        Assert.Equal(1, Count("music plays SpringMusic"));
        Assert.Equal(1, Count("music plays AutumnMusic"));
        Go(0);
        Go(41);
        Go(45);
        Assert.Equal(1, Count("music plays WinterMusic"));
        Assert.Equal(3, PlayerPrefs.GetInt("lastWorldPlayed"));

        Do("enter Heart1 BoyCharacter");
        AudioManager.Instance.applySoundSetting(false);
        Do("enter Heart2 BoyCharacter");
        Assert.Equal(1, Count("sound HeartSound"));
    }

    [Fact]
    public void LocalizerGivesEachLanguageAndFallsBackToEnglish()
    {
        Load(1);
        Localizer localizer = Get<LevelTitleBar>("LevelTitleBar").localizer;
        string[] languages = { "English", "French", "Chinese", "Spanish", "Japanese", "German", "ChineseTraditional" };
        string[] texts = { "Level", "Niveau", "关卡", "Nivel", "レベル", "Level", "關卡" };
        for (int i = 0; i < languages.Length; i++)
        {
            localizer.setLanguage(languages[i]);
            Assert.Equal(texts[i], localizer.getString("Level"));
        }
        localizer.setLanguage("Klingon");
        Assert.Equal("Level", localizer.getString("Level"));
        Assert.Contains("Error: language not supported", Output);
    }

    [Fact]
    public void DecorSwaysTurnsAndPointsToTheFinish()
    {
        // The boy's arrow angle is atan2 of his offset to the finish, (40, -3); the girl at (30,
        // -10) is straight below the finish, so hers is 90.
        Go(1);
        Assert.Equal(15, Obj("Signpost").transform.localRotation.eulerAngles.z);
        Assert.Equal(Math.Atan2(-3, 40) * 180 / Math.PI, Obj("BoyArrow").transform.localRotation.eulerAngles.z, 0.01);
        Obj("GirlCharacter").transform.position = new Vector3(30, -10, 0);
        Do("wait 0.1");
        Assert.Equal(90, Obj("GirlArrow").transform.localRotation.eulerAngles.z, 0.01);

        // Ten seconds of samples must peak between 1 and 20 degrees and, after the peak, swing
        // back under half of it.
        float[] sway = Enumerable.Range(0, 100).Select(i => { Do("wait 0.1"); return Obj("Flower").transform.localRotation.eulerAngles.z; }).ToArray();
        float peak = sway.Max(Math.Abs);
        Assert.InRange(peak, 1, 20);
        Assert.Contains(sway.SkipWhile(z => Math.Abs(z) < peak).Skip(1), z => Math.Abs(z) < peak / 2);
    }
}
