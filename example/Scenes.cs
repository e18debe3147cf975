/*
 * Builds each scene in code when the host asks for it by index, with named placeholders for art
 * and sound. Scene 0 holds GameMode, whose Start keeps its object and loads scene 1, the menu.
 * Every higher index builds the same level layout, matching GameMode.startLevel, which loads scene
 * level + 1. Small helpers make named objects at local positions and add items, text meshes and
 * sprites. Across and Down link items both ways so that UIFocusController can move the pad's focus
 * between them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's scenes, built in code with blank placeholders for art and sound: scene 0 starts the
/// game, scene 1 is the main menu, and scene N+1 is level N (one plain layout serves every level).
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Only indices 0 and 1 are special; any other index builds a level one lower, so Build(3)
    /// builds level 2, which BuildLevel starts frozen.
    /// </summary>
    public static void Build(int scene)
    {
        if (scene == 0) BuildStart();
        else if (scene == 1) BuildMenu();
        else BuildLevel(scene - 1);
    }

    /// <summary>The kept objects.</summary>
    static void BuildStart()
    {
        // GameMode.Start calls DontDestroyOnLoad on this object, so the object and the
        // AudioManager beside it outlive the scene change to the menu.
        GameObject gameMode = Obj("GameMode");
        gameMode.AddComponent<GameMode>();
        gameMode.AddComponent<AudioSource>();
        AudioManager audio = gameMode.AddComponent<AudioManager>();
        audio.springMusic = new AudioClip("SpringMusic");
        audio.autumnMusic = new AudioClip("AutumnMusic");
        audio.winterMusic = new AudioClip("WinterMusic");

        // WorldPurchaseButton finds this object by the name "Wrapper", so the name must not
        // change.
        GameObject wrapper = Obj("Wrapper");
        wrapper.AddComponent<AchievementManager>();
        wrapper.AddComponent<WrapperCS>();
    }

    static void BuildMenu()
    {
        // All menu items below are children of this object, so their positions are relative to (0,
        // 5).
        GameObject menu = Obj("MainMenu", null, 0, 5);
        Obj("Anchor (UpperCenter)", menu.transform, 0, 60);

        tk2dUIItem play = Item("PlayButton", menu.transform, 0, 0);
        tk2dUIItem hardcore = Item("HardcoreButton", menu.transform, 0, -12);
        tk2dUIItem settings = Item("SettingsButton", menu.transform, 30, 0);
        tk2dUIItem about = Item("AboutButton", menu.transform, -30, 0);
        tk2dUIItem achievements = Item("AchievementButton", menu.transform, 30, -12);
        // This gives a top row of About (-30), Play (0) and Settings (30), and a row 12 lower of
        // Hardcore (0) and Achievements (30); About has no neighbour below, so D-pad down from it
        // leaves the focus where it is.
        Across(about, play, settings);
        Across(hardcore, achievements);
        Down(play, hardcore);
        Down(settings, achievements);
        // Back is linked as the item above the three hardcore chapter buttons and the music
        // setting, so D-pad up from those reaches it.
        tk2dUIItem back = Item("BackButton", menu.transform, -4.8f, -5.6f);
        Item("NextChapterBtn", menu.transform, 90, -5);
        Item("PrevChapterBtn", menu.transform, -90, -5);

        Transform titles = Obj("Chapter Titles", menu.transform, 0, -50).transform;
        for (int c = 1; c <= 3; c++)
        {
            // Titles stand 120 apart (0, 120, 240), the same step LevelButton uses between chapter
            // grids, so a chapter's title and its buttons slide together.
            Transform title = Text("Chapter" + c + "Title", titles, "Chapter " + c).transform;
            title.localPosition = new Vector3((c - 1) * 120, 0, 0);
            // Chapter 1 gets no lock; chapters 2 and 3 get LockBtn1 and LockBtn2.
            if (c == 1) continue;
            // The lock lies in front of its chapter's 20 buttons, which stand 20.5 above the title
            // once both are in, and slides with the title.
            tk2dUIItem chapterLock = Item("LockBtn" + (c - 1), title, 0, 20.5f);
            // A 50 by 32 area is wider than the 48 units between the centres of LevelButton's
            // outer columns (12 apart) and taller than the 30 between its outer rows (10 apart).
            chapterLock.areaWidth = 50;
            chapterLock.areaHeight = 32;
        }

        Transform hcButtons = Obj("HardcoreLevelButtons", menu.transform, 0, -140).transform;
        var chapterButtons = new tk2dUIItem[3];
        for (int c = 1; c <= 3; c++)
        {
            // (c - 2) * 30 places the three chapter buttons at x -30, 0 and 30.
            tk2dUIItem item = chapterButtons[c - 1] = Item("Chp" + c + "HardcoreBtn", hcButtons, (c - 2) * 30, 0);
            item.neighborAbove = back;
            Sprite(Obj("ButtonGraphic", item.transform), new Color(0.5f, 0.5f, 0.5f, 1));
            HardcoreLevelButton button = item.gameObject.AddComponent<HardcoreLevelButton>();
            button.chapterNumber = c;
            button.enabledColor = new Color(1, 0.4f, 0.4f, 1);
            button.nextLevelText = Text("Chp" + c + "NextLevelText", item.transform, "");
            button.unlockProgressText = Text("Chp" + c + "UnlockProgressText", item.transform, "");
            button.greyHeart = Obj("Chp" + c + "GreyHeart", item.transform);
            button.fullHeart = Obj("Chp" + c + "FullHeart", item.transform);
            // The full heart starts hidden while the grey heart stays active.
            button.fullHeart.SetActive(false);
        }
        Across(chapterButtons);

        // One PurchaseManager is shared by the restore button, the store menu and the menu manager
        // wired below.
        PurchaseManager purchaseManager = Obj("PurchaseManager").AddComponent<PurchaseManager>();
        var settingItems = new tk2dUIItem[4];
        string[] settingRows = { "MusicSettingText", "SoundSettingText", "BackgroundSettingText", "RestorePurchaseText" };
        for (int i = 0; i < 4; i++)
        {
            // Setting rows sit at x 100 and y 12, 0, -12 and -24.
            GameObject row = Obj(settingRows[i], menu.transform, 100, 12 - 12 * i);
            // "MusicSettingText" gives "MusicSettingButton", and so on for each row.
            settingItems[i] = Item(settingRows[i].Replace("Text", "Button"), row.transform, -20, 0); // clear of the locks' boxes
        }
        // Index 3 is the restore-purchase row from settingRows.
        settingItems[3].gameObject.AddComponent<PurchaseRestorer>().pManager = purchaseManager;
        settingItems[0].neighborAbove = back;
        // This chains the four setting buttons top to bottom, so the music button's only upward
        // link is back.
        Down(settingItems);
        Text("AboutContentText", menu.transform, "A game for two").transform.localPosition = new Vector3(-110, 12, 0);

        GameObject foreground = Obj("ForegroundOverlay");
        // Starts as fully transparent black; Overlay tweens only the alpha, towards 1 or 0.
        Sprite(foreground, new Color(0, 0, 0, 0));
        foreground.AddComponent<Overlay>();

        GameObject iap = Obj("IAPMenu");
        iap.transform.localPosition = new Vector3(0, 0, -30); // in front of the menu and its locks
        IAPMenu iapMenu = iap.AddComponent<IAPMenu>();
        iapMenu.menuContent = Obj("IAPContent", iap.transform);
        // The store content, including its purchase button, starts inactive.
        iapMenu.menuContent.SetActive(false);
        tk2dUIItem purchase = Item("ContentPurchaseButton", iapMenu.menuContent.transform, 0, -10);
        iapMenu.purchaseBtn = purchase.gameObject.AddComponent<WorldPurchaseButton>();
        // The price text lives on the purchase button's own object, where
        // WorldPurchaseButton.initialize writes the store's price.
        iapMenu.purchaseBtn.priceText = purchase.gameObject.AddComponent<tk2dTextMesh>();
        iapMenu.purchaseManager = purchaseManager;

        GameObject prefab = Obj("LevelButton");
        prefab.AddComponent<tk2dUIItem>();
        // LevelButton.initialize looks up the tk2dUIItem on its own object, so the prefab needs
        // both components.
        LevelButton buttonPrefab = Host.Prefab(prefab.AddComponent<LevelButton>());

        purchaseManager.mainMenuManager = menu.AddComponent<MainMenuManager>();
        menu.AddComponent<UIFocusController>().defaultItem = play;
        LevelPicker picker = menu.AddComponent<LevelPicker>();
        // 60 levels make three chapters of 20, matching LevelButton's chapter (n - 1) / 20 + 1 and
        // the three titles.
        picker.totalLevels = 60;
        picker.buttonPrefab = buttonPrefab;
    }

    static void BuildLevel(int level)
    {
        SimpleCharacterInput boy = Character("BoyCharacter", -10);
        SimpleCharacterInput girl = Character("GirlCharacter", 10);
        // Levels 2 and 41 to 60 start the girl frozen. Freezable treats a character as frozen when
        // the hit box's grandparent is named "IceBlock", so the name and this nesting must stay.
        if (level > 40 || level == 2)
            girl.transform.parent = Obj("IceBlock", null, 10, 0).transform;

        // PauseManager.moveGameUIOff later sets this object, its gameUI, to local (0, -20).
        GameObject controls = Obj("TouchControls", null, 0, -30);
        TouchControlManager touch = controls.AddComponent<TouchControlManager>();
        touch.leftBtn = Item("LeftBtn", controls.transform, -40, 0);
        touch.rightBtn = Item("RightBtn", controls.transform, -30, 0);
        touch.jumpBtn = Item("JumpBtn", controls.transform, 40, 0);

        GameObject camera = Obj("tk2dCamera");
        camera.AddComponent<PauseManager>().gameUI = controls.transform;
        // In levels the focus controller is off and has no default item, so the pad does not move
        // focus here.
        camera.AddComponent<UIFocusController>().enabled = false;
        // LevelViewer.Start gets its tk2dUIItem from its own object, which Item provides.
        Item("LevelViewer", null, 40, 30).gameObject.AddComponent<LevelViewer>();

        // PointToFinish finds this object by the name "FinishZone", so the name must stay.
        GameObject finish = Obj("FinishZone", null, 30, 0);
        finish.AddComponent<ParticleSystem>();
        FinishZone zone = finish.AddComponent<FinishZone>();
        zone.activeColor = new Color(1, 0.8f, 0.2f, 1);
        zone.unactiveColor = new Color(0.5f, 0.5f, 0.5f, 1);
        zone.winEffect = Obj("WinEffect", finish.transform).AddComponent<ParticleSystem>();
        zone.winSound = new AudioClip("WinSound");

        GameObject black = Obj("BlackScreen");
        // The black screen starts transparent and is passed to LevelTransition below.
        Sprite(black, new Color(0, 0, 0, 0));
        black.AddComponent<Overlay>();

        GameObject menu = Obj("LevelTransition", null, 0, 10);
        LevelTransition transition = menu.AddComponent<LevelTransition>();
        // The quit, next and retry buttons all start in the parked slot at x -0.08.
        transition.quitBtn = Item("QuitBtn", menu.transform, -0.08f, 0);
        transition.nextBtn = Item("NextBtn", menu.transform, -0.08f, 0);
        transition.retryBtn = Item("RetryBtn", menu.transform, -0.08f, 0);
        // The screen's edge lies in front of the slot where a button is parked, so no touch reaches it
        // there; the shown slots (-0.03, 0, 0.03) stay clear of its box.
        tk2dUIItem edge = Item("ScreenEdge", menu.transform, -0.08f, 0);
        edge.transform.Translate(0, 0, -1);
        edge.areaWidth = 0.05f;
        edge.areaHeight = 1;
        // The menu bar starts as transparent white, and targetColor is opaque white.
        transition.menuBar = Sprite(Obj("MenuBar", menu.transform), new Color(1, 1, 1, 0));
        transition.targetColor = new Color(1, 1, 1, 1);
        transition.blackScreen = black;

        GameObject score = Obj("ScoreManager", null, 0, 30);
        ScoreManager scoreManager = score.AddComponent<ScoreManager>();
        scoreManager.heartGrey = Obj("HeartGrey", score.transform);
        scoreManager.hp1 = Obj("HeartPiece1", score.transform);
        scoreManager.hp2 = Obj("HeartPiece2", score.transform);
        scoreManager.hp3 = Obj("HeartPiece3", score.transform);
        foreach (GameObject piece in new[] { scoreManager.hp1, scoreManager.hp2, scoreManager.hp3 })
            piece.transform.localScale = Vector3.zero;
        scoreManager.heartGlow = Sprite(Obj("HeartGlow", score.transform), new Color(1, 1, 1, 0));
        scoreManager.heartColor = Sprite(Obj("HeartColor", score.transform), new Color(1, 1, 1, 0));
        for (int i = 0; i < 3; i++)
        {
            // Pickups sit at x -5, 0 and 5, y 5, with piece numbers 0, 1 and 2.
            HeartPickup heart = Obj("Heart" + (i + 1), null, -5 + 5 * i, 5).AddComponent<HeartPickup>();
            heart.pieceNumber = i;
            heart.collectedSound = new AudioClip("HeartSound");
        }

        GameObject platform = Obj("Platform", null, 0, -5);
        ActivatedPlatform2D activated = platform.AddComponent<ActivatedPlatform2D>();
        activated.horizDefault = ActivatedPlatform2D.HorizDefault.left;
        activated.maxValue = 5;
        activated.effect = platform.AddComponent<ParticleSystem>();
        // The activator at (-5, -5) drives only the one platform in its target list.
        PlatformActivator activator = Obj("PlatformActivator", null, -5, -5).AddComponent<PlatformActivator>();
        activator.targets = new List<ActivatedPlatform2D> { activated };
        activator.auraAnim = Obj("Aura", activator.transform).AddComponent<Animator>();
        activator.activateSound = new AudioClip("ActivateSound");
        activator.deactivateSound = new AudioClip("DeactivateSound");

        GameObject melt = Obj("MeltTrigger", null, 20, 0);
        ParticleSystem flames = Obj("Flames", melt.transform).AddComponent<ParticleSystem>();
        Obj("Sparks", flames.transform).AddComponent<ParticleSystem>();
        melt.AddComponent<MeltTrigger>().flameEffect = flames;

        CameraMerger merger = Obj("CameraMerger").AddComponent<CameraMerger>();
        merger.leftCamera = Obj("LeftCamera").AddComponent<Camera>();
        merger.rightCamera = Obj("RightCamera").AddComponent<Camera>();
        merger.targetA = boy.transform;
        merger.targetB = girl.transform;
        Obj("SplitLine");

        GameObject bar = Obj("LevelTitleBar", null, -2.5f, 0);
        LevelTitleBar titleBar = bar.AddComponent<LevelTitleBar>();
        titleBar.text = bar.AddComponent<tk2dTextMesh>();
        // The localizer is read from Localizer.json in the program's base directory, not the
        // working directory.
        titleBar.localizer = ScriptableObject.LoadAsset<Localizer>(Path.Combine(AppContext.BaseDirectory, "Localizer.json"));

        Obj("Flower", null, -20, -5).AddComponent<Flower>();
        // The signpost asks for 15 degrees about z.
        Obj("Signpost", null, 25, -5).AddComponent<RotationSetFix>().desiredRotation = new Vector3(0, 0, 15);
    }

    /// <summary>A character with its hit box and its arrow to the finish.</summary>
    static SimpleCharacterInput Character(string name, float x)
    {
        GameObject character = Obj(name, null, x, 0);
        SimpleCharacterInput input = character.AddComponent<SimpleCharacterInput>();
        input.controller = character.AddComponent<RaycastCharacterController2D>();
        // Freezable reads SimpleCharacterInput from its parent, so the hit box must be a direct
        // child of the character.
        GameObject hitBox = Obj(name + "HitBox", character.transform);
        hitBox.tag = "CharHitBox";
        hitBox.AddComponent<Collider2D>();
        hitBox.AddComponent<Freezable>();
        // "BoyCharacter" gives "BoyArrow", placed 3 units above the character.
        Obj(name.Replace("Character", "Arrow"), character.transform, 0, 3).AddComponent<PointToFinish>();
        return input;
    }

    /// <summary>
    /// A null parent leaves the object at the root, so x and y are then scene positions.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static tk2dUIItem Item(string name, Transform parent, float x, float y)
    {
        return Obj(name, parent, x, y).AddComponent<tk2dUIItem>();
    }

    static tk2dTextMesh Text(string name, Transform parent, string text)
    {
        tk2dTextMesh mesh = Obj(name, parent).AddComponent<tk2dTextMesh>();
        mesh.text = text;
        return mesh;
    }

    static tk2dSprite Sprite(GameObject go, Color color)
    {
        tk2dSprite sprite = go.AddComponent<tk2dSprite>();
        sprite.color = color;
        return sprite;
    }

    /// <summary>Links items left to right.</summary>
    static void Across(params tk2dUIItem[] items)
    {
        // With fewer than two items nothing is linked; Across(a, b, c) links a with b and b with
        // c, each in both directions.
        for (int i = 1; i < items.Length; i++)
        {
            items[i - 1].neighborRight = items[i];
            items[i].neighborLeft = items[i - 1];
        }
    }

    /// <summary>Links items top to bottom.</summary>
    static void Down(params tk2dUIItem[] items)
    {
        // Links are set both ways, so Down(a, b) also makes a the item above b.
        for (int i = 1; i < items.Length; i++)
        {
            items[i - 1].neighborBelow = items[i];
            items[i].neighborAbove = items[i - 1];
        }
    }
}
