/*
 * Assembles the whole game scene in code. Build makes the camera, the manager object with its
 * skins, the knight and the spawn manager, then hands them to BuildWorlds and BuildUi so each can
 * link the objects it needs. Small helpers such as Go, Box, Sound, Panel, Label and Btn each make
 * a named object with the given components and set a few fields, so every object is made the same
 * way. The parallel arrays skinNames, goals and ways are indexed by skin id. They are read when
 * filling the skin collection and again when building the skin window. Order matters wherever a
 * child or list entry is later read back by position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene in code, as Unity would load it: the objects, components and field values
/// that the scripts reach, with blank placeholder art, and the buttons wired as the scene's persistent
/// calls would be. Prefabs are assets outside the scene; their copies are in it.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Skin ids are positions in this array. The same index selects an entry in goals, ways, the
    /// knight's Skins list and the UI items, so all three arrays must keep the same length and
    /// order.
    /// </summary>
    public static readonly string[] skinNames = { "STANDARD", "IMGUR", "VIKING", "SHADOW", "DARK KNIGHT", "PIRATE", "FIRE KNIGHT", "DEATH", "ORC GRUNT", "ICE KNIGHT" };
    /// <summary>
    /// A goal of 0 marks a skin with no numeric target; the skin window raises it to 1.
    /// </summary>
    static readonly int[] goals = { 0, 1, 5000, 100, 100000, 15000, 0, 0, 1500, 0 };
    /// <summary>
    /// An empty entry, apart from index 0, makes a skin buyable rather than unlockable in Build.
    /// </summary>
    static readonly string[] ways = { "", "Find the secret.", "Run 5000 m in all.", "Kill 100 archers.", "Score 100000 points in all.", "Dash 15000 times.", "", "", "Score over 1500 in world 2.", "" };

    // The store ids of the skins that Purchaser.ProcessPurchase knows share the prefix of its ad product.
    static string ProductId(string item)
    {
        // Keeps the ad product id up to and including its last dot and appends item, so a
        // hypothetical "a.b.noads" with "fireknight" gives "a.b.fireknight". If the id has no dot,
        // LastIndexOf returns -1, the prefix is empty and the result is item alone.
        string ads = Purchaser.kProductDisableAds;
        return ads.Substring(0, ads.LastIndexOf('.') + 1) + item;
    }

    public static void Build()
    {
        // The camera object also carries the AudioListener that MainManager keeps as its audio
        // field, plus the follow, pixelation and fps components configured below.
        GameObject cam = new GameObject("Main Camera", typeof(Camera), typeof(AudioListener), typeof(SmoothFollow), typeof(Pixelation), typeof(fps));
        cam.transform.position = new Vector3(3, 2, -10);
        // Gives Pixelation a 320 by 180 render texture with no depth buffer.
        cam.GetComponent<Pixelation>().renderTexture = new RenderTexture(320, 180, 0);

        // MainManager, Purchaser, OnlineManager and AdsManager share one object, so each can be
        // found on it and the skins built below become its children.
        GameObject managers = new GameObject("MainManager", typeof(MainManager), typeof(Purchaser), typeof(OnlineManager), typeof(AdsManager));
        MainManager main = managers.GetComponent<MainManager>();
        Purchaser purchaser = managers.GetComponent<Purchaser>();
        main.audio = cam.GetComponent<AudioListener>();
        main.IAPManager = purchaser;
        // The skins are added in index order, so skinCollection[i] has id i and lines up with
        // skinNames, goals and ways.
        for (int i = 0; i < skinNames.Length; i++)
        {
            Skin skin = Go(skinNames[i], managers.transform, typeof(Skin)).GetComponent<Skin>();
            skin.id = i;
            skin.skinName = skinNames[i];
            skin.description = "A knight in " + skinNames[i].ToLower() + " armour.";
            skin.unlockDescription = ways[i];
            skin.goalToUnlock = goals[i];
            // Index 0 is unlocked by default even though its ways entry is empty; other empty
            // entries mean buyable and non-empty ones mean unlockable. For example, index 6 has ""
            // and becomes buyable, while index 1 has "Find the secret." and becomes unlockable.
            skin.howToGetIt = i == 0 ? Skin.UnlockFactor.defaultUnlocked : ways[i] == "" ? Skin.UnlockFactor.buyable : Skin.UnlockFactor.unlockable;
            main.skinCollection.Add(skin);
        }
        // Indices 6, 7 and 9 are the buyable skins from the rule above, so only they get a store
        // id.
        main.skinCollection[6].buyID = ProductId("fireknight");
        main.skinCollection[7].buyID = ProductId("deathskin");
        main.skinCollection[9].buyID = ProductId("iceknight");

        // A kinematic body tagged Player; the circle collider set below sits 0.4 up with radius
        // 0.4, so its lowest point is at the object's origin.
        GameObject k = new GameObject("Knight", typeof(Rigidbody2D), typeof(CharacterController2D), typeof(Knight));
        k.tag = "Player";
        k.GetComponent<Rigidbody2D>().isKinematic = true;
        k.GetComponent<CircleCollider2D>().radius = 0.4f;
        k.GetComponent<CircleCollider2D>().offset = new Vector2(0, 0.4f);
        Knight knight = k.GetComponent<Knight>();
        // An empty child used as the knight's skin holder.
        knight.skinGO = Go("Skin", k.transform).transform;
        foreach (string skinName in skinNames)
        {
            // One skin prefab per name, each with renderer, Animator and audio; only the Animator
            // is kept, in skinNames order, so Skins[i] matches skin id i.
            knight.Skins.Add(Engine.Prefab(skinName, typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource)).GetComponent<Animator>());
        }
        // All five knight sounds are children of the knight and are also gathered into
        // MainManager's soundEffects list just below.
        knight.audioDash = Sound("DashSound", k.transform);
        knight.audioJump = Sound("JumpSound", k.transform);
        knight.audioKill = Sound("KillSound", k.transform);
        knight.audioDeath = Sound("DeathSound", k.transform);
        knight.audioRun = Sound("RunSound", k.transform);
        main.soundEffects = new List<AudioSource> { knight.audioDash, knight.audioJump, knight.audioKill, knight.audioDeath, knight.audioRun };
        main.knight = knight;
        SmoothFollow follow = cam.GetComponent<SmoothFollow>();
        follow.target = k.transform;
        // Together with the camera's start at (3, 2, -10) and the knight at the origin, this
        // offset is what the follow script works from.
        follow.cameraOffset = new Vector3(-3, -1, 10);
        follow.height = 1;
        // A solid root collider 30 wide centred at x -14, so it spans x -29 to 1 with its top at y
        // 0, under where the knight starts.
        Box("StartGround", null, "Barrier", 30, 1, -14, -0.5f, false);

        SpawnManager spawn = new GameObject("SpawnManager", typeof(SpawnManager)).GetComponent<SpawnManager>();
        spawn.player = k.transform;
        spawn.musicMenu = Sound("MenuMusic", spawn.transform);
        spawn.musicInGame = Sound("GameMusic", spawn.transform);
        // Kept as menu music first and in-game music second; Host.Show lists whichever of these is
        // playing.
        main.music = new List<AudioSource> { spawn.musicMenu, spawn.musicInGame };
        BuildWorlds(spawn, cam.transform);

        BuildUi(main, purchaser, spawn, knight);
    }

    /// <summary>
    /// Creates a named object with the given components and parents it without keeping world
    /// position, so positions set afterwards are relative to parent; a null parent leaves it at the
    /// root.
    /// </summary>
    static GameObject Go(string name, Transform parent, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        go.transform.SetParent(parent, false);
        return go;
    }

    static AudioSource Sound(string name, Transform parent)
    {
        return Go(name, parent, typeof(AudioSource)).GetComponent<AudioSource>();
    }

    // A collider on a child of parent (or a root object), at (x, y) from it.
    static BoxCollider2D Box(string name, Transform parent, string tag, float w, float h, float x, float y, bool trigger = true)
    {
        // Box colliders default to triggers; barriers pass false to be solid, while spikes,
        // hitboxes and reach areas stay triggers.
        BoxCollider2D box = Go(name, parent, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
        box.tag = tag;
        box.size = new Vector2(w, h);
        box.transform.localPosition = new Vector3(x, y);
        box.isTrigger = trigger;
        return box;
    }

    static void BuildWorlds(SpawnManager spawn, Transform cam)
    {
        // Each environment piece is five units wide from x 0 to 5 with its floor top at y 0, so
        // pieces placed five apart join up.
        GameObject ground = Engine.Prefab("Ground", typeof(Tower));
        Box("Floor", ground.transform, "Barrier", 5, 1, 2.5f, -0.5f, false);
        GameObject pit = Engine.Prefab("Pit", typeof(Tower));
        // Two 1.5-wide floors cover x 0 to 1.5 and 3.5 to 5, leaving a 2-unit gap in the middle as
        // the pit.
        Box("FloorLeft", pit.transform, "Barrier", 1.5f, 1, 0.75f, -0.5f, false);
        Box("FloorRight", pit.transform, "Barrier", 1.5f, 1, 4.25f, -0.5f, false);
        GameObject spikes = Engine.Prefab("Spikes", typeof(Tower));
        Box("Floor", spikes.transform, "Barrier", 5, 1, 2.5f, -0.5f, false);
        // A thin kill trigger, 1 wide and 0.3 high, resting on the floor at the piece's centre.
        Box("Spikes", spikes.transform, "EnviromentKill", 1, 0.3f, 2.5f, 0.15f);

        GameObject archerTower = Engine.Prefab("ArcherTower", typeof(Tower));
        Box("Wall", archerTower.transform, "Barrier", 1, 2, 0, 0, false);
        Go("SpawnPos", archerTower.transform).tag = "SpawnPos";
        // Child 1 is the spawn marker only because Box added the Wall first and Go added the
        // marker second; changing that order moves the wrong child.
        archerTower.transform.GetChild(1).localPosition = new Vector3(0, 1);
        GameObject shieldTower = Engine.Prefab("ShieldTower", typeof(Tower));
        Box("Wall", shieldTower.transform, "Barrier", 1, 2, 0, 0, false);
        Go("ShieldSpawnPos", shieldTower.transform).tag = "ShieldSpawnPos";
        // Same child-order reliance as the archer tower: Wall is child 0 and the shield spawn
        // marker is child 1.
        shieldTower.transform.GetChild(1).localPosition = new Vector3(0, 1);

        // One Points prefab is shared by both enemy types as their points-gain object.
        GameObject points = Engine.Prefab("Points", typeof(SpriteRenderer), typeof(Rigidbody2D));
        // The prefab copy of the arrow, kept as the archer's arrowPrefab; a second arrow is made
        // below as a child of the bow.
        GameObject arrowPrefab = Arrow(null);
        EnemyShootingArrow archer = Foe<EnemyShootingArrow>("Archer", points);
        archer.bow = Go("Bow", archer.transform);
        archer.bow.transform.localPosition = new Vector3(0, 0.6f);
        archer.arrowPrefab = arrowPrefab;
        // The archer starts holding its own arrow already under the bow, separate from the prefab
        // it is given.
        archer.currentArrow = Arrow(archer.bow.transform).GetComponent<Arrow>();
        Enemy shielder = Foe<Enemy>("Shielder", points);
        shielder.gameObject.AddComponent<Animator>();
        // The trigger component drives the shielder's own Animator, which must be added first so
        // GetComponent finds it.
        shielder.gameObject.AddComponent<EnemyMeleeAnimatorTrigger>().animator = shielder.GetComponent<Animator>();
        // The 3-wide reach trigger is centred at x -1.5, so it covers x -3 to 0, only to the
        // shielder's left.
        Box("Reach", shielder.transform, "EnemyAttackTrigger", 3, 1.5f, -1.5f, 0.5f);

        // Three world prefabs share the same environment, tower and enemy prefabs; only the tower
        // spawn distance differs, at 18, 16 and 14 for worlds 0, 1 and 2.
        for (int i = 0; i < 3; i++)
        {
            GameObject w = Engine.Prefab("World" + i, typeof(worldSpawner));
            worldSpawner world = w.GetComponent<worldSpawner>();
            world.spawnDistance = 15;
            world.distanceBetweenEvn = 5;
            world.towerSpawnDistance = 18 - 2 * i;
            // Ground is listed twice, so the environment pool holds ground twice among its four
            // prefabs, next to one pit and one spikes.
            world.enviromentPool = MakePool("Enviroment", w.transform, 6, ground, ground, pit, spikes);
            world.towerPool = MakePool("Towers", w.transform, 8, archerTower, shieldTower);
            world.enemyPool = MakePool("Archers", w.transform, 8, archer.gameObject);
            world.secondaryEnemyPool = MakePool("Shielders", w.transform, 8, shielder.gameObject);
            // With no camera given, each world's background is its own prefab rather than an
            // object in the scene.
            world.cameraBG = Background("Background" + i, null);
            spawn.worlds.Add(world);
        }
        // World 0 is in place in the scene, its background under the camera.
        spawn.selectedWorld = UnityEngine.Object.Instantiate(spawn.worlds[0]);
        // Gives the copy the prefab's plain name.
        spawn.selectedWorld.gameObject.name = "World0";
        // Replaces the copy's background prefab with a fresh background parented to the camera, so
        // it moves with the view.
        spawn.selectedWorld.cameraBG = Background("Background0", cam);
    }

    static GameObject Arrow(Transform bow)
    {
        // With no bow the arrow is a prefab; with a bow it is a scene object under that bow.
        GameObject arrow = bow == null ? Engine.Prefab("Arrow", typeof(TrailRenderer), typeof(Arrow)) : Go("Arrow", bow, typeof(TrailRenderer), typeof(Arrow));
        // A thin 0.5 by 0.1 trigger tagged Arrow at the arrow's origin.
        Box("Head", arrow.transform, "Arrow", 0.5f, 0.1f, 0, 0);
        arrow.GetComponent<Arrow>().trail = arrow.GetComponent<TrailRenderer>();
        return arrow;
    }

    static T Foe<T>(string name, GameObject points) where T : Enemy
    {
        // T chooses which enemy component the prefab gets, such as EnemyShootingArrow for the
        // archer and Enemy for the shielder.
        T enemy = Engine.Prefab(name, typeof(T)).GetComponent<T>();
        // The 0.6 by 1 body trigger is centred at y 0.5, so it covers y 0 to 1 above the enemy's
        // feet; the larger hitbox below shares that centre.
        enemy.trigger = Box("Body", enemy.transform, "Enemy", 0.6f, 1, 0, 0.5f);
        enemy.hitBox = Box("Hitbox", enemy.transform, "EnemyHitbox", 1.6f, 1.6f, 0, 0.5f);
        enemy.deathsprite = Go("Death", enemy.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        enemy.pointsGainSprite = points;
        return enemy;
    }

    static Pool MakePool(string name, Transform world, int amount, params GameObject[] prefabs)
    {
        // Each pool is a child of its world prefab, so it belongs with that world.
        Pool pool = Go(name, world, typeof(Pool)).GetComponent<Pool>();
        pool.eachTowerAmount = amount;
        pool.gosToSpawn.AddRange(prefabs);
        return pool;
    }

    static GameObject Background(string name, Transform cam)
    {
        // A null camera gives a prefab; otherwise the background is a scene object under the
        // camera.
        GameObject bg = cam == null ? Engine.Prefab(name, typeof(Parallax)) : Go(name, cam, typeof(Parallax));
        bg.GetComponent<Parallax>().parallaxSpeed = 0.5f;
        for (int i = 0; i < 2; i++)
        {
            GameObject hills = Go("Hills", bg.transform, typeof(SpriteRenderer));
            // Local x of 10 * i - 5 places the two hills at -5 and 5, ten apart, which matches
            // their x scale of 10.
            hills.transform.localPosition = new Vector3(10 * i - 5, 0);
            hills.transform.localScale = new Vector3(10, 4, 1);
        }
        return bg;
    }

    static GameObject Panel(string name, Transform parent, bool active = true, params Type[] types)
    {
        // Extra components are added after the RectTransform, and the active state is set only
        // once all are on.
        GameObject go = Go(name, parent, typeof(RectTransform));
        foreach (Type t in types)
        {
            go.AddComponent(t);
        }
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Panel(name, parent, true, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Btn(string name, Transform parent, Action click)
    {
        Button button = Panel(name, parent, true, typeof(Image), typeof(Button)).GetComponent<Button>();
        if (click != null)
        {
            // AddListener takes a UnityAction, so the Action is wrapped in a lambda; with a null
            // click the button gets no listener here.
            button.onClick.AddListener(() => click());
        }
        return button;
    }

    static Slider Bar(string name, Transform parent, float max)
    {
        Slider bar = Panel(name, parent, true, typeof(Slider)).GetComponent<Slider>();
        bar.maxValue = max;
        return bar;
    }

    static Toggle Switch(string name, Transform parent, Action<bool> change)
    {
        Toggle toggle = Panel(name, parent, true, typeof(Toggle)).GetComponent<Toggle>();
        // The handler is called with the new on or off value whenever isOn changes, including when
        // Host.Switch sets it.
        toggle.onValueChanged.AddListener(change);
        return toggle;
    }

    static UiInfo Popup(string name, Transform canvas, string text = "")
    {
        // Popups start hidden. Their exit button is bound to the popup's own exit method and their
        // label is kept in info.text.
        UiInfo info = Panel(name, canvas, false, typeof(UiInfo)).GetComponent<UiInfo>();
        info.text = Label(name + "Text", info.transform, text);
        info.exitBtn = Btn(name + "Exit", info.transform, info.exit);
        return info;
    }

    static void BuildUi(MainManager main, Purchaser purchaser, SpawnManager spawn, Knight knight)
    {
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(UIManager));
        RectTransform canvasRect = (RectTransform)canvas.transform;
        // Sizes the canvas to the screen as it is at build time.
        canvasRect.sizeDelta = new Vector2(Screen.width, Screen.height);
        Transform c = canvasRect;
        UIManager ui = canvas.GetComponent<UIManager>();
        ui.knight = knight;
        main.ui = ui;
        spawn.ui = ui;
        // Flash is left active; among the top-level panels only it and the start screen begin
        // active.
        knight.flash = Panel("Flash", c, true, typeof(Animator)).GetComponent<Animator>();

        ui.score = Panel("Score", c, false, typeof(UIScore)).GetComponent<UIScore>();
        ui.score.scoreValue = Label("ScoreValue", ui.score.transform, "0");
        UiComboMeter combo = Panel("ComboMeter", c, false, typeof(UiComboMeter), typeof(Animator)).GetComponent<UiComboMeter>();
        combo.animator = combo.GetComponent<Animator>();
        combo.comboText = Label("ComboText", combo.transform);
        // The combo slider's range is 0 to 0.9.
        combo.comboSlider = Bar("ComboSlider", combo.transform, 0.9f);
        combo.scoreText = Label("ComboScore", combo.transform);
        ui.comboMeter = combo;

        GameObject tutorial = Panel("Tutorial", c, false);
        Label("TutorialText", tutorial.transform, "Tap left to jump, right to dash. Tap to start.");
        // Tapping the tutorial screen calls the spawn manager's tutorialFinished.
        Btn("TutorialTap", tutorial.transform, spawn.tutorialFinished);
        ui.tutorialScreen = tutorial;

        UiWorldselectScreen worlds = Panel("WorldSelect", c, false, typeof(UiWorldselectScreen)).GetComponent<UiWorldselectScreen>();
        for (int i = 0; i < 3; i++)
        {
            // Each world entry has locked and unlocked sub-panels, and the start button sits
            // inside the unlocked one; the start and score buttons get no listener here.
            UiWorldObject w = Panel("World" + i, worlds.transform, true, typeof(UiWorldObject)).GetComponent<UiWorldObject>();
            w.index = i;
            w.title = Label("WorldTitle" + i, w.transform, "WORLD " + (i + 1));
            w.highScore = Label("WorldHighscore" + i, w.transform);
            w.lockedState = Panel("Locked" + i, w.transform);
            Label("LockedText" + i, w.lockedState.transform, "LOCKED");
            w.scoreToUnlock = Label("ToUnlock" + i, w.lockedState.transform);
            w.unlockedState = Panel("Unlocked" + i, w.transform);
            w.startButton = Btn("StartWorld" + i, w.unlockedState.transform, null);
            w.highScoreButton = Btn("ScoresWorld" + i, w.transform, null);
        }
        Btn("WorldBack", worlds.transform, ui.returnToStart);
        ui.worldSelect = worlds;

        UIGameOver over = Panel("GameOver", c, false, typeof(UIGameOver)).GetComponent<UIGameOver>();
        Label("GameOverTitle", over.transform, "GAME OVER");
        over.scoreValue = Label("FinalScore", over.transform);
        over.highscore = Label("NewHighscore", over.transform, "NEW HIGHSCORE!").gameObject;
        over.adBtn = Btn("GameOverNoAds", over.transform, purchaser.BuyDisableAds);
        // Retry calls resetSpawn with true, while Home goes back to the start screen.
        Btn("Retry", over.transform, () => spawn.resetSpawn(true));
        Btn("Home", over.transform, ui.returnToStart);
        ui.gameOverScreen = over;

        CharSelectScr select = Panel("SkinSelect", c, false, typeof(CharSelectScr)).GetComponent<CharSelectScr>();
        // Buy and Unlock start hidden while Use starts shown. Each is an action panel that the
        // skin select screen keeps.
        UIcharBuy buy = Panel("Buy", select.transform, false, typeof(UIcharBuy)).GetComponent<UIcharBuy>();
        buy.titleText = Label("BuyTitle", buy.transform);
        buy.infoText = Label("BuyInfo", buy.transform);
        buy.buyBtn = Btn("BuySkin", buy.transform, null);
        buy.costText = Label("BuyCost", buy.buyBtn.transform);
        buy.iap = purchaser;
        select.charActionBUY = buy;
        UIcharUse use = Panel("Use", select.transform, true, typeof(UIcharUse)).GetComponent<UIcharUse>();
        use.titleText = Label("UseTitle", use.transform);
        use.infoText = Label("UseInfo", use.transform);
        Btn("UseSkin", use.transform, select.StartGame);
        select.charActionUSE = use;
        UIcharUnlock unlock = Panel("Unlock", select.transform, false, typeof(UIcharUnlock)).GetComponent<UIcharUnlock>();
        unlock.titleText = Label("UnlockTitle", unlock.transform);
        unlock.infoText = Label("UnlockInfo", unlock.transform);
        unlock.progressBar = Bar("UnlockProgress", unlock.transform, 1);
        unlock.progressValue = Label("UnlockValue", unlock.transform);
        select.charActionUNLOCK = unlock;
        UICharacterSelectScroll scroll = Panel("SkinScroll", select.transform, true, typeof(ScrollRect), typeof(UICharacterSelectScroll)).GetComponent<UICharacterSelectScroll>();
        scroll.scroll = scroll.GetComponent<ScrollRect>();
        scroll.canvas = canvasRect;
        scroll.charSelectScreen = select;
        // Matches the 200-wide character items created below.
        scroll.charWidth = 200;
        scroll.smoothening = 0.2f;
        scroll.timeEasingFactor = 1;
        scroll.timeToScrollStart = 0.1f;
        scroll.velocityLimit = 50;
        scroll.scrollContent = (RectTransform)Panel("SkinScrollContent", scroll.transform, true, typeof(HorizontalLayoutGroup)).transform;
        scroll.numberOfSkins = skinNames.Length;
        // Starts as the identity map, so placement i holds skin i.
        scroll.idToPlacement2 = new int[skinNames.Length];
        for (int i = 0; i < skinNames.Length; i++)
        {
            UICharSelectItem item = Panel("Char" + i, scroll.scrollContent, true, typeof(Image), typeof(UICharSelectItem)).GetComponent<UICharSelectItem>();
            ((RectTransform)item.transform).sizeDelta = new Vector2(200, 300);
            item.index = i;
            item.showcase = item.GetComponent<Image>();
            item.charGO = Panel("Figure" + i, item.transform).transform;
            scroll.characters.Add(item);
            scroll.idToPlacement2[i] = i;
        }
        select.scrollChars = scroll;
        Btn("SkinSelectBack", select.transform, ui.returnToStart);
        ui.skinSelect = select;

        UiSkinWindow skins = Panel("SkinWindow", c, false, typeof(UiSkinWindow)).GetComponent<UiSkinWindow>();
        skins.exitBtn = Btn("SkinWindowExit", skins.transform, null);
        skins.skinListParent = (RectTransform)Panel("SkinList", skins.transform).transform;
        for (int i = 0; i < skinNames.Length; i++)
        {
            UiSkinObject o = Panel("SkinItem" + i, skins.skinListParent, true, typeof(Image), typeof(UiSkinObject)).GetComponent<UiSkinObject>();
            o.id = i;
            // Setting a component's name renames its object, so each skin item is found under its
            // skin name instead of SkinItem plus index.
            o.name = skinNames[i];
            // Never below 1: STANDARD's goal 0 becomes 1, while VIKING keeps 5000.
            o.progressDone = Math.Max(goals[i], 1);
            o.showcase = o.GetComponent<Image>();
            o.title = Label("SkinTitle" + i, o.transform);
            o.equipButton = Btn("Equip" + i, o.transform, null);
            // The Equipped marker holds both an Image and a Text and starts hidden.
            o.equipped = Panel("Equipped" + i, o.transform, false, typeof(Image), typeof(Text)).GetComponent<Image>();
            o.equipped.GetComponent<Text>().text = "EQUIPPED";
            o.progressBar = Bar("SkinProgress" + i, o.transform, 1);
            o.progressValue = Label("SkinProgressValue" + i, o.progressBar.transform);
        }
        ui.skinWindow = skins;

        UiOptionsWindow options = Panel("OptionsWindow", c, false, typeof(UiOptionsWindow)).GetComponent<UiOptionsWindow>();
        options.exitBtn = Btn("OptionsExit", options.transform, null);
        options.soundSwitch = Switch("SoundToggle", options.transform, options.setSounds);
        options.musicSwitch = Switch("MusicToggle", options.transform, options.setMusic);
        options.rounds = Label("Rounds", options.transform);
        options.archers = Label("Archers", options.transform);
        options.distance = Label("Distance", options.transform);
        options.jumps = Label("Jumps", options.transform);
        options.dashes = Label("Dashes", options.transform);
        options.score = Label("TotalScore", options.transform);
        // The restore-purchases button also carries an if_iOS component.
        Btn("Restore", options.transform, purchaser.RestorePurchases).gameObject.AddComponent<if_iOS>();

        UIStartScreen start = Panel("StartScreen", c, true, typeof(UIStartScreen)).GetComponent<UIStartScreen>();
        // The logo is a button that passes 1 to SecretSkinActivation.
        Btn("Logo", start.transform, () => ui.SecretSkinActivation(1));
        Label("Hint", start.transform, "PRESS START").gameObject.AddComponent<textFade>();
        start.StartBtn = Btn("Start", start.transform, ui.setWorldSelect);
        start.ScoreBtn = Btn("Scores", start.transform, () => ui.displayLeaderboard(0));
        Btn("Achievements", start.transform, ui.displayAchievements);
        // The On icon's button turns audio off and the Off icon's button turns it on; only the On
        // icon starts visible.
        start.audioOn = Btn("SoundOn", start.transform, () => main.setAudio(false)).GetComponent<Image>();
        start.audioOff = Btn("SoundOff", start.transform, () => main.setAudio(true)).GetComponent<Image>();
        start.audioOff.gameObject.SetActive(false);
        // Options and Skins open their hidden windows through activateWindow.
        Btn("Options", start.transform, () => ui.activateWindow(options));
        Btn("Skins", start.transform, () => ui.activateWindow(skins));
        start.adBtn = Btn("NoAds", start.transform, purchaser.BuyDisableAds);
        Btn("Exit", start.transform, main.exit);
        ui.startScreen = start;

        ui.loadingScreen = Panel("LoadingScreen", c, false, typeof(UiLoadingScreen)).GetComponent<UiLoadingScreen>();
        Label("LoadingText", ui.loadingScreen.transform, "LOADING...");
        ui.uiInfo = Popup("Info", c);
        // The info frame is sized to follow the info popup's label.
        Panel("InfoFrame", ui.uiInfo.transform, true, typeof(FitToObject)).GetComponent<FitToObject>().sizeFit = ui.uiInfo.text;
        ui.unlockInfo = Popup("UnlockPopup", c);
        ui.christmasAd = Popup("ChristmasAd", c, "Merry Christmas! Enjoy the game ad-free today.");
    }
}
