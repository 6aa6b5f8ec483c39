/*
 * Registers one builder per build index with the engine, and each builder creates its scene in
 * code when that index loads. Small helpers create objects with their components, parent and local
 * position, and SetField writes fields by name through reflection. Level builds the game level:
 * inactive prefabs, the world, the UI windows, enemy bases and sets, the helicopter, and the
 * manager objects wired to one another. Many button callbacks capture locals such as buttons, ads,
 * purchases and vipWindow that Level assigns only later, so a click reads the finished objects and
 * not the nulls present at build time.
 */
using System;
using System.Reflection;
using Facebook.Unity.Example;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions.Examples;

/// <summary>
/// Builds in code the scenes that Unity's scene files would hold: each script placed, its fields
/// wired and its buttons' onClick set as the scene would set them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Build indices. Loader 0 is what Host.Start loads when no example is named, levels sit at 2
    /// and 3, and 10 to 14 are the indices Host.ExampleScenes maps names to.
    /// </summary>
    public const int Loader = 0, Picker = 1, FirstLevel = 2, Facebook = 10, Scroll1 = 11, Scroll2 = 12, Scroll3 = 13, Shop = 14;

    public static void Register()
    {
        Engine.RegisterScene(Loader, () => Go("GameLoader", null, 0, 0, typeof(GameLoader)));
        // The picker's levels field is set to 3 after the object and its component exist.
        Engine.RegisterScene(Picker, () => Go("LevelPicker", null, 0, 0, typeof(LevelPicker)).GetComponent<LevelPicker>().levels = 3);
        Engine.RegisterScene(FirstLevel, () => Level(1));
        Engine.RegisterScene(FirstLevel + 1, () => Level(2));
        Engine.RegisterScene(Facebook, FacebookMenus);
        Engine.RegisterScene(Scroll1, () => ScrollExample(typeof(Example01Scene), typeof(Example01ScrollView)));
        Engine.RegisterScene(Scroll2, () => ScrollExample(typeof(Example02Scene), typeof(Example02ScrollView)));
        Engine.RegisterScene(Scroll3, () => ScrollExample(typeof(Example03Scene), typeof(Example03ScrollView)));
        Engine.RegisterScene(Shop, CubesShop);
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are relative to the parent; z is always
    /// 0.
    /// </summary>
    static GameObject Go(string name, Transform parent, float x, float y, params Type[] types)
    {
        GameObject g = new GameObject(name, types);
        if (parent != null) g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, y, 0f);
        return g;
    }

    /// <summary>
    /// RectTransform goes first in the component list, and Host.Pointer treats positions of such
    /// objects as screen coordinates.
    /// </summary>
    static GameObject Ui(string name, Transform parent, float x, float y, params Type[] types)
    {
        Type[] all = new Type[types.Length + 1];
        all[0] = typeof(RectTransform);
        types.CopyTo(all, 1);
        return Go(name, parent, x, y, all);
    }

    static GameObject Label(string name, Transform parent, float x, float y, string text)
    {
        GameObject g = Ui(name, parent, x, y, typeof(Text));
        g.GetComponent<Text>().text = text;
        return g;
    }

    /// <summary>
    /// Listeners are added in the order given. GetButton, for example, shows the interstitial
    /// before paying out. Passing no listeners is allowed, and SubscribeButton gets its listener
    /// later.
    /// </summary>
    static GameObject Btn(string name, Transform parent, float x, float y, params UnityAction[] onClick)
    {
        GameObject g = Ui(name, parent, x, y, typeof(Image), typeof(Button));
        foreach (UnityAction call in onClick) g.GetComponent<Button>().onClick.AddListener(call);
        return g;
    }

    /// <summary>
    /// Adds a 2D box collider of the given size and sets the tag, on top of the components passed
    /// in.
    /// </summary>
    static GameObject Box(string name, Transform parent, float x, float y, float width, float height, string tag, params Type[] types)
    {
        GameObject g = Go(name, parent, x, y, types);
        g.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        g.tag = tag;
        return g;
    }

    static GameObject Inactive(GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Finds a public or non-public instance field on the runtime type. If no field has that name,
    /// GetField returns null and SetValue throws a NullReferenceException.
    /// </summary>
    static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// The camera sits at z -10, in front of the z 0 plane that every Go object is placed on.
    /// </summary>
    static void Camera() { Go("Main Camera", null, 0, 0, typeof(Camera)).transform.position = new Vector3(0f, 0f, -10f); }

    /// <summary>A level: level 1 is build index 2 with bases 1 to 3, level 2 build index 3 with bases 4 to 6.</summary>
    static void Level(int level)
    {
        Camera();
        // Five skin sprites; index 0 is also the helicopter's starting sprite.
        Sprite[] skinSprites = { new Sprite("heli_default"), new Sprite("heli_red"), new Sprite("heli_camo"), new Sprite("heli_gold"), new Sprite("heli_vip") };

        // Prefabs: kept under an inactive root, so they never run.
        Transform prefabs = Inactive(Go("Prefabs", null, 0, 0)).transform;
        // One explosion prefab is shared by bombs, missiles, bases, enemies and the helicopter.
        GameObject explosion = Box("Explosion", prefabs, 0, 0, 1f, 1f, "Explosion", typeof(SpriteRenderer), typeof(ExplosionBehavior));
        GameObject cashText = Go("CashText", prefabs, 0, 0, typeof(TextMesh), typeof(FlyResources));
        GameObject fireworks = Go("Fireworks", prefabs, 0, 0, typeof(SpriteRenderer), typeof(ExplosionBehavior));
        GameObject comingSoon = Ui("ComingSoonLabel", prefabs, 0, 40, typeof(Text), typeof(FlyComingSoon));
        comingSoon.GetComponent<Text>().text = "Coming soon";
        GameObject completePrev = Ui("CompletePrevLabel", prefabs, 0, 40, typeof(Text), typeof(FlyComingSoon));
        completePrev.GetComponent<Text>().text = "Complete the previous level";
        GameObject cloud = Go("Cloud", prefabs, 0, 0, typeof(SpriteRenderer));
        GameObject bomb = Box("Bomb", prefabs, 0, 0, 0.4f, 0.8f, "Bomb", typeof(SpriteRenderer), typeof(BombBehavior));
        bomb.GetComponent<BombBehavior>().explosionPref = explosion;
        GameObject missile = Box("Missile", prefabs, 0, 0, 0.8f, 0.3f, "Missile", typeof(SpriteRenderer), typeof(MissileBehavior));
        missile.GetComponent<MissileBehavior>().explosionPref = explosion;
        missile.GetComponent<MissileBehavior>().missileSpeed = 0.1f;

        GameObject world = Go("World", null, 0, 0);
        // The bomb prefab's world is set once the world object exists.
        bomb.GetComponent<BombBehavior>().world = world;
        GameObject sky = Go("Sky", world.transform, 0, 0);
        GameObject background = Go("Background", sky.transform, 0, 0, typeof(SpriteRenderer));
        background.GetComponent<SpriteRenderer>().size = new Vector2(120f, 10f);
        // Land and Ground are 400 wide, centred at x 100, so they span x -100 to 300. Fog is not
        // under world.
        Box("Land", world.transform, 100, -4.5f, 400f, 1f, "Land");
        Box("Ground", world.transform, 100, -5.5f, 400f, 1f, "Untagged");
        Box("Fog", null, 100, 5f, 400f, 2f, "Fog");
        GameObject clouds = Go("Clouds", world.transform, 0, 0, typeof(CloudsGenerator));
        CloudsGenerator cg = clouds.GetComponent<CloudsGenerator>();
        cg.cloud = cloud;
        // Clouds are placed from x -10 to x 90, at a spacing of 10.
        cg.cloudStart = Go("CloudStart", clouds.transform, -10, 5);
        cg.cloudStop = Go("CloudStop", clouds.transform, 90, 5);
        cg.cloudsDistance = 10f;

        // The destroyer, missile destroyer and enemy enabler are tall triggers at x -13, -12 and
        // 6, left outside world.
        GameObject elementsDestroyer = Box("ElementsDestroyer", null, -13, 0, 1f, 20f, "Destroyer");
        GameObject missileDestroyer = Box("MissileDestroyer", null, -12, 0, 1f, 20f, "MissileDestroyer");
        GameObject enemyEnabler = Box("EnemyEnabler", null, 6, 0, 1f, 20f, "EnemyEnabler");

        // The UI, with the windows; the skins, map and bases refer to each other.
        Transform canvas = Ui("Canvas", null, 960, 540).transform;
        GameObject moneyCounter = Label("MoneyCounter", canvas, -800, 480, "");
        // MoneyCounter and Animation are added to a Text label, not to a plain UI object.
        moneyCounter.AddComponent<MoneyCounter>();
        moneyCounter.AddComponent<Animation>();
        GameObject bombCounter = Label("BombCounter", canvas, -800, 420, "");
        GameObject lostControlText = Inactive(Label("LostControl", canvas, 0, 200, "Lost control!"));
        GameObject leftButtons = Ui("LeftButtons", canvas, -850, 0, typeof(Animation));
        GameObject rightButtons = Ui("RightButtons", canvas, 850, 0, typeof(Animation));
        GameObject subscrButton = Btn("SubscribeButton", canvas, -850, 300);
        subscrButton.AddComponent<SubscriptionButtonBehavior>();

        GameObject skinsWindow = Inactive(Ui("SkinsWindow", canvas, 0, 0, typeof(SkinsWindow), typeof(SkinController)));
        SkinController skins = skinsWindow.GetComponent<SkinController>();
        GameObject panel = Ui("SkinsPanel", skinsWindow.transform, 0, 0);
        skins.panel = (RectTransform)panel.transform;
        skins.center = (RectTransform)Ui("SkinsCenter", skinsWindow.transform, 0, 0).transform;
        // Bases to destroy per skin, in button order; the last skin is the VIP one and needs 0.
        int[] basesToDestroy = { 0, 1, 2, 4, 0 };
        skins.buttons = new GameObject[skinSprites.Length];
        for (int i = 0; i < skinSprites.Length; i++)
        {
            // Buttons are 300 apart inside the panel: Skin0 at x 0, Skin4 at x 1200.
            skins.buttons[i] = Ui("Skin" + i, panel.transform, i * 300, 0, typeof(Image), typeof(SkinUnlocker));
            skins.buttons[i].GetComponent<Image>().sprite = skinSprites[i];
            skins.buttons[i].GetComponent<SkinUnlocker>().basesToDestroy = basesToDestroy[i];
            skins.buttons[i].GetComponent<SkinUnlocker>().vip = i == skinSprites.Length - 1;
        }
        // The ScrollRect moves the panel, and the EventTrigger calls the skin controller when a
        // drag starts and ends.
        GameObject strip = Ui("SkinsStrip", skinsWindow.transform, 0, 0, typeof(ScrollRect), typeof(EventTrigger));
        strip.GetComponent<ScrollRect>().content = skins.panel;
        var beginDrag = new EventTrigger.Entry { eventID = EventTriggerType.BeginDrag };
        beginDrag.callback.AddListener(data => skins.StartDrag());
        var endDrag = new EventTrigger.Entry { eventID = EventTriggerType.EndDrag };
        endDrag.callback.AddListener(data => skins.EndDrag());
        strip.GetComponent<EventTrigger>().triggers.AddRange(new[] { beginDrag, endDrag });

        // Declared null here so the lambdas below can capture them. They are assigned later in
        // Level: vipWindow at the VIP window, buttons, ads and purchases at their manager objects.
        GameObject vipWindow = null, mapWindow = null;
        Buttons buttons = null;
        AdsManager ads = null;
        PurchaseManager purchases = null;
        // Order matters: index 0, the Current label, is what buttons.skinPicked points to further
        // down.
        skins.bottomButtons = new[]
        {
            Inactive(Label("CurrentSkinLabel", skinsWindow.transform, 0, -300, "Current")),
            Inactive(Btn("PickButton", skinsWindow.transform, 0, -300, () => skins.PickButtonAction())),
            Inactive(Label("LockedSkinLabel", skinsWindow.transform, 0, -300, "")),
            Inactive(Btn("VipSkinButton", skinsWindow.transform, 0, -300, () => skins.OpenVipFromSkins(vipWindow))),
        };
        skins.skinsWindow = skinsWindow;
        Btn("CloseSkinsButton", skinsWindow.transform, 400, 400, () => buttons.CloseWindow(skinsWindow));

        mapWindow = Inactive(Ui("MapWindow", canvas, 0, 0, typeof(GlobalMapWindow)));
        mapWindow.GetComponent<GlobalMapWindow>().leftButtons = leftButtons;
        mapWindow.GetComponent<GlobalMapWindow>().rightButtons = rightButtons;
        GameObject levels = Ui("Levels", mapWindow.transform, 0, 0);
        // Bases needed to unlock levels 1 to 3. The map entries sit at x -400, 0 and 400.
        int[] basesToUnlock = { 0, 3, 0 };
        for (int i = 1; i <= 3; i++)
        {
            // mapLevel is declared inside the loop body, so each LockedLevel lambda captures its
            // own level object.
            GameObject mapLevel = Ui("Level" + i, levels.transform, (i - 2) * 400, 0, typeof(LevelManager));
            LevelManager manager = mapLevel.GetComponent<LevelManager>();
            manager.levelID = i;
            manager.basesToUnlock = basesToUnlock[i - 1];
            manager.button = Btn("PlayLevel" + i, mapLevel.transform, 0, 0, () => buttons.CloseWindow(mapWindow));
            // The last level is not made yet.
            manager.locked = i < 3 ? Btn("LockedLevel" + i, mapLevel.transform, 0, 0, () => buttons.CompletePrev(mapLevel)) : Btn("LockedLevel" + i, mapLevel.transform, 0, 0, () => buttons.ComingSoon(mapLevel));
            // Each map entry holds three overlapping children at the same spot: play button,
            // locked button and Completed label.
            manager.completed = Label("CompletedLevel" + i, mapLevel.transform, 0, 0, "Completed");
        }
        Btn("CloseMapButton", mapWindow.transform, 400, 400, () => buttons.CloseWindow(mapWindow));

        Btn("SkinsButton", leftButtons.transform, 0, 100, () => buttons.OpenWindow(skinsWindow));
        Btn("MapButton", leftButtons.transform, 0, 0, () => buttons.OpenWindow(mapWindow));
        Btn("PrivacyButton", leftButtons.transform, 0, -100, () => buttons.OpenPrivacyPolicy());

        // The four upgrade cards: each card's click goes to its Buttons method.
        string[] cardNames = { "BombCount", "BombSize", "BoomRewards", "OfflineRewards" };
        Type[] cardTypes = { typeof(UpgradeBombCount), typeof(UpgradeBombSize), typeof(UpgradeBoomRewards), typeof(UpgradeOfflineRewards) };
        // One buy delegate per card, in the same order as cardNames and cardTypes.
        UnityAction<GameObject>[] buy = { c => buttons.BuyBombCount(c), c => buttons.BuyBombSize(c), c => buttons.BuyBoomRewards(c), c => buttons.BuyOfflineRewards(c) };
        for (int i = 0; i < 4; i++)
        {
            GameObject card = null;
            // buy[i] is copied into a per-iteration local. The lambda cannot read i, which is
            // shared by all iterations and is 4 after the loop, past the end of buy.
            UnityAction<GameObject> onClick = buy[i];
            // card starts null and gets Btn's result, so a click passes the card object itself to
            // its buy method.
            card = Btn(cardNames[i] + "Card", rightButtons.transform, 0, 150 - i * 100, () => onClick(card));
            Component upgrade = card.AddComponent(cardTypes[i]);
            // Fields are set by name, since the four upgrade types are wired alike without a
            // shared type in this code.
            SetField(upgrade, "level", Label(cardNames[i] + "Level", card.transform, 0, 20, ""));
            SetField(upgrade, "price", Label(cardNames[i] + "Price", card.transform, 0, -20, ""));
            SetField(upgrade, "descr", Label(cardNames[i] + "Descr", card.transform, 0, 0, ""));
            SetField(upgrade, "adsPrice", Inactive(Label(cardNames[i] + "AdsPrice", card.transform, 0, -20, "Free: watch a video")));
            SetField(upgrade, "fade", Inactive(Ui(cardNames[i] + "Fade", card.transform, 0, 0, typeof(Image))));
            SetField(upgrade, "startPriceVisible", 100);
        }

        // Bases and the map's markers.
        GameObject[] bases = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Bases are numbered across levels: level 2 with i 0 gives EnemyBase4. They stand at
            // world x 12, 30 and 48.
            GameObject enemyBase = Box("EnemyBase" + ((level - 1) * 3 + i + 1), world.transform, 12 + i * 18, 0, 3f, 3f, "EnemyBase", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(EnemyBase));
            EnemyBase eb = enemyBase.GetComponent<EnemyBase>();
            eb.price = 100;
            eb.baseHP = 4;
            eb.explosionPref = explosion;
            eb.world = world;
            eb.textPref = cashText;
            // The HP sprite is a child of a bar placed 2 units above the base.
            eb.baseHPImage = Go("BaseHP", Go("BaseHPBar", enemyBase.transform, 0, 2).transform, 0, 0, typeof(SpriteRenderer));
            eb.skins = skinsWindow;
            eb.levels = levels;
            // Each base launches missiles itself: level 3, with the base as both setPref and
            // parent.
            MissileManager launcher = Go("BaseLauncher", enemyBase.transform, 0, 1, typeof(MissileManager)).GetComponent<MissileManager>();
            launcher.missileLevel = 3;
            launcher.missile = missile;
            launcher.setPref = enemyBase;
            launcher.parent = enemyBase;
            bases[i] = enemyBase;
        }

        // Enemy sets: ground enemies, flying enemies and the three kinds of missile launchers.
        GameObject groundSet = Go("GroundSet", prefabs, 0, 0);
        // Enemy sets are built under the inactive prefabs root, so they only act in copies the
        // spawners make.
        GameObject tank = Enemy("Tank", groundSet, 0, false, 10, explosion, cashText);
        Launcher<TankMissile>(tank, missile, groundSet);
        GameObject truck = Enemy("Truck", groundSet, 3, false, 10, explosion, cashText);
        // The truck's launcher is a MissileManager set to missile level 5.
        Launcher<MissileManager>(truck, missile, groundSet).missileLevel = 5;
        GameObject airSet = Go("AirSet", prefabs, 0, 0);
        Launcher<HelicMissile>(Enemy("EnemyHelicopter", airSet, 0, true, 15, explosion, cashText), missile, airSet);
        Enemy("EnemyHelicopter2", airSet, 4, true, 15, explosion, cashText);
        GameObject mixedSet = Go("MixedSet", prefabs, 0, 0);
        Launcher<TankMissile>(Enemy("Tank", mixedSet, 0, false, 10, explosion, cashText), missile, mixedSet);
        Enemy("EnemyHelicopter", mixedSet, 3, true, 15, explosion, cashText);
        GameObject[] packs = new GameObject[4];
        for (int i = 0; i < packs.Length; i++)
        {
            // Four spawner packs, each able to pick from the same three sets.
            packs[i] = Go("SetsPack" + (i + 1), world.transform, 0, 0, typeof(EnemySpawner));
            packs[i].GetComponent<EnemySpawner>().setsAvailable = new[] { groundSet, airSet, mixedSet };
        }
        // The spawn trigger's x of 2 matches the spawner's startTriggerPosX below.
        GameObject spawnTrigger = Box("SpawnTrigger", world.transform, 2, 0, 0.5f, 20f, "EnemySpawner");

        // The helicopter, with the enemy spawner on a child of it.
        GameObject helicopter = Box("Helicopter", null, -7, 1, 1f, 0.6f, "Helicopter", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(Helicopter));
        helicopter.GetComponent<SpriteRenderer>().sprite = skinSprites[0];
        // Physics is off for the helicopter at build time.
        helicopter.GetComponent<Rigidbody2D>().simulated = false;
        // The spawner is an inactive child of the helicopter, so it moves with it.
        GameObject enemySpawner = Inactive(Box("EnemySpawner", helicopter.transform, 0, 0, 0.5f, 0.5f, "EnemySpawner", typeof(EnemySetSpawner)));
        EnemySetSpawner spawner = enemySpawner.GetComponent<EnemySetSpawner>();
        spawner.bases = bases;
        spawner.sets = packs;
        // An empty array rather than null, so the list exists from the start.
        spawner.curSetsList = new GameObject[0];
        spawner.world = world;
        spawner.spawnTrigger = spawnTrigger;
        spawner.spawnDistanse = 4;
        spawner.spawnXoffset = 14;
        spawner.firstXoffset = 10;
        spawner.startTriggerPosX = 2f;
        Helicopter heli = helicopter.GetComponent<Helicopter>();
        heli.explosionPref = explosion;
        heli.world = world;
        heli.skins = skinsWindow;
        heli.enemySpawner = enemySpawner;
        heli.startBombSize = 1f;
        heli.jumpSpeed = 5f;
        heli.startBombs = 3;
        heli.lostControlText = lostControlText;
        skins.helicopter = helicopter;
        // Bases are created before the helicopter, so their helicopter field is filled in here.
        foreach (GameObject b in bases) b.GetComponent<EnemyBase>().helicopter = helicopter;

        GameObject baseMeter = Ui("BaseMeter", canvas, 0, 480, typeof(BaseMeter));
        BaseMeter meter = baseMeter.GetComponent<BaseMeter>();
        meter.bases = bases;
        meter.helicopter = helicopter;
        meter.counter = Label("BaseDistance", baseMeter.transform, 0, 0, "");
        meter.description = Label("BaseName", baseMeter.transform, 0, -40, "");

        GameObject miniMap = Ui("MiniMap", canvas, 0, 420, typeof(MiniMap));
        MiniMap mini = miniMap.GetComponent<MiniMap>();
        mini.helicopter = helicopter;
        mini.bar = Ui("MiniBar", miniMap.transform, 0, 0);
        ((RectTransform)mini.bar.transform).sizeDelta = new Vector2(600f, 20f);
        // The player marker starts at -300, the bar's left end, which stands for world x -7, the
        // helicopter's start.
        mini.miniPlayer = Ui("MiniPlayer", miniMap.transform, -300, 0, typeof(Image));
        mini.miniPlayer.GetComponent<Image>().sprite = new Sprite("mini_helicopter");
        mini.background = background;
        mini.bases = bases;
        mini.miniBases = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Maps world x to the bar as -300 + (x + 7) * 600 / 90. Bases at 12, 30 and 48 land at
            // about -173, -53 and 67.
            mini.miniBases[i] = Ui("MiniBase" + (i + 1), miniMap.transform, -300 + (bases[i].transform.position.x + 7) * 600 / 90, 0, typeof(Image));
            mini.miniBases[i].GetComponent<Image>().sprite = new Sprite("mini_base");
        }

        GameObject tutorial = Ui("Tutorial", canvas, 0, 0, typeof(Tutorial));
        Tutorial tut = tutorial.GetComponent<Tutorial>();
        // One label per tutorial step, all at the same spot.
        string[] stepTexts = { "Tap to launch the helicopter", "Tap again to drop a bomb", "Buy upgrades with your cash", "Destroy the enemy bases" };
        tut.steps = new GameObject[stepTexts.Length];
        for (int i = 0; i < stepTexts.Length; i++) tut.steps[i] = Label("TutorialStep" + i, tutorial.transform, 0, 100, stepTexts[i]);
        tut.leftButtons = leftButtons;
        tut.rightButtons = rightButtons;
        tut.moneyCounter = moneyCounter;
        tut.subscrButton = subscrButton;

        // The windows whose Start decides whether they show: the offline window before the game
        // arrangement, the VIP window after it.
        GameObject offlineWindow = Ui("OfflineWindow", canvas, 0, 0, typeof(CollectOffline));
        CollectOffline offline = offlineWindow.GetComponent<CollectOffline>();
        offline.rewards = Label("OfflineRewards", offlineWindow.transform, 0, 0, "");
        offline.bonus = Inactive(Label("OfflineBonus", offlineWindow.transform, 0, 0, ""));
        offline.getMoneyButton = Btn("GetOfflineButton", offlineWindow.transform, -150, -200, () => buttons.GetOfflineMoney());
        offline.getX2Button = Btn("X2OfflineButton", offlineWindow.transform, 150, -200, () => ads.ShowVideo());
        // Offline pay settings: 200 cash, capped at 4 hours.
        offline.cashForOffline = 200;
        offline.maxHours = 4;

        // A 3D box collider 20 by 12 is the tap area that GameArrangement sits on. Offline, heli,
        // mini, the VIP window and buttons all refer to it.
        GameObject gameArr = Go("TapArea", null, 0, 0, typeof(BoxCollider), typeof(GameArrangement));
        gameArr.GetComponent<BoxCollider>().size = new Vector3(20f, 12f, 1f);
        offline.gameArr = gameArr;
        heli.gameArr = gameArr;
        GameArrangement ga = gameArr.GetComponent<GameArrangement>();
        ga.helicSpeed = 0.1f;
        ga.helicopter = helicopter;
        ga.world = world;
        ga.bombPref = bomb;
        ga.buttons = rightButtons;
        ga.leftButtons = leftButtons;
        ga.subscrButton = subscrButton;
        ga.tutorial = tutorial;
        ga.elementsDestroyer = elementsDestroyer;
        ga.missileDestroyer = missileDestroyer;
        ga.enemyEnabler = enemyEnabler;
        ga.miniPlayer = mini.miniPlayer;
        ga.background = background;
        ga.sky = sky;
        ga.bar = mini.bar;
        ga.baseMeter = baseMeter;
        ga.bombCounter = bombCounter;
        mini.gameArr = gameArr;

        // vipWindow is assigned here, which the VipSkinButton and CloseVipButton lambdas read when
        // clicked.
        vipWindow = Ui("VipWindow", canvas, 0, 0, typeof(SubscriptionWindowController));
        vipWindow.GetComponent<SubscriptionWindowController>().gameArr = gameArr;
        Btn("SubscribeVipButton", vipWindow.transform, 0, -200, () => purchases.BuySubscription());
        Btn("CloseVipButton", vipWindow.transform, 400, 400, () => buttons.CloseWindow(vipWindow));
        // The subscribe button made earlier gets its listener now, once vipWindow exists.
        subscrButton.GetComponent<Button>().onClick.AddListener(() => buttons.OpenWindow(vipWindow));

        GameObject collectWindow = Ui("CollectWindow", canvas, 0, 0, typeof(CollectWindow));
        heli.collectWindow = collectWindow;
        CollectWindow collect = collectWindow.GetComponent<CollectWindow>();
        collect.rewards = Label("Rewards", collectWindow.transform, 0, 0, "");
        collect.bonus = Inactive(Label("Bonus", collectWindow.transform, 0, 0, ""));
        // Two listeners: the interstitial is shown first, then the money is collected.
        collect.getMoneyButton = Btn("GetButton", collectWindow.transform, -150, -200, () => ads.ShowInterstitial(), () => buttons.GetMoneyButton());
        collect.getX2Button = Btn("X2Button", collectWindow.transform, 150, -200, () => ads.ShowVideo());

        // The new-skin and new-level windows start inactive.
        GameObject newSkinWindow = Inactive(Ui("NewSkinWindow", canvas, 0, 0, typeof(NewSkinWindow)));
        newSkinWindow.GetComponent<NewSkinWindow>().lastSkinImage = Ui("NewSkinImage", newSkinWindow.transform, 0, 0, typeof(Image));
        newSkinWindow.GetComponent<NewSkinWindow>().skins = skinsWindow;
        Btn("EquipButton", newSkinWindow.transform, 0, -200, () => buttons.EquipNewSkin());
        GameObject newLevelWindow = Inactive(Ui("NewLevelWindow", canvas, 0, 0));
        Label("NewLevelText", newLevelWindow.transform, 0, 0, "New level unlocked!");
        Btn("NextLevelButton", newLevelWindow.transform, 0, -200, () => buttons.OpenNextLevel());

        GameObject buttonsManager = Go("ButtonsManager", null, 0, 0, typeof(Buttons));
        buttons = buttonsManager.GetComponent<Buttons>();
        buttons.gameArr = gameArr;
        buttons.helicopter = helicopter;
        buttons.world = world;
        buttons.comingSoon = comingSoon;
        buttons.completePrev = completePrev;
        buttons.skinsWindow = skinsWindow;
        // The skins window serves as both skinsWindow and skinsBG.
        buttons.skinsBG = skinsWindow;
        // skinPicked is the Current label, bottomButtons[0].
        buttons.skinPicked = skins.bottomButtons[0];
        buttons.tutorial = tutorial;
        buttons.leftButtons = leftButtons;
        buttons.rightButtons = rightButtons;
        buttons.miniMap = miniMap;
        buttons.baseMeter = baseMeter;
        buttons.moneyCounter = moneyCounter;
        buttons.bombCounter = bombCounter;
        buttons.newSkinWindow = newSkinWindow;
        buttons.collectWindow = collectWindow;
        buttons.newLevelWindow = newLevelWindow;
        buttons.offlineCollectWindow = offlineWindow;
        buttons.fireworks = fireworks;
        collect.buttonsManager = buttonsManager;

        GameObject adsManager = Go("AdsManager", null, 0, 0, typeof(AdsManager));
        ads = adsManager.GetComponent<AdsManager>();
        // Ads settings: 30 seconds between interstitials, free-upgrade chance 20.
        ads.secondsToInterstitial = 30;
        ads.freeUpgradeChance = 20;
        ads.buttonsManager = buttonsManager;
        ads.collectWindow = collectWindow;
        ads.offlineWindow = offlineWindow;
        buttons.adsManager = adsManager;

        // PurchaseManager and PurchaseHandler share one object. The subscription id is set on the
        // manager.
        GameObject purchaseManager = Go("PurchaseManager", null, 0, 0, typeof(PurchaseManager), typeof(PurchaseHandler));
        purchases = purchaseManager.GetComponent<PurchaseManager>();
        purchases.subscriptionID = "vip_subscription";
        // SkinManager gets the skins panel, not the skins window.
        Go("SkinManager", null, 0, 0, typeof(SkinManager)).GetComponent<SkinManager>().skins = panel;
    }

    static GameObject Enemy(string name, GameObject set, float x, bool flying, int price, GameObject explosion, GameObject cashText)
    {
        // Each enemy is a 1 by 1 box tagged Enemy.
        GameObject enemy = Box(name, set.transform, x, 0, 1f, 1f, "Enemy", typeof(SpriteRenderer));
        // Flying enemies get FlyEnemy, ground enemies a Rigidbody2D.
        if (flying) enemy.AddComponent<FlyEnemy>();
        else enemy.AddComponent<Rigidbody2D>();
        EnemyBehavior behavior = enemy.AddComponent<EnemyBehavior>();
        // Flyers start with 1 HP, ground enemies with 2.
        behavior.startHP = flying ? 1f : 2f;
        behavior.price = price;
        behavior.flying = flying;
        behavior.explosionPref = explosion;
        behavior.textPref = cashText;
        // The HP bar sits 0.8 above the enemy, with its sprite as a child.
        behavior.enemyHPbar = Go(name + "HPBar", enemy.transform, 0, 0.8f);
        behavior.enemyHPImage = Go(name + "HP", behavior.enemyHPbar.transform, 0, 0, typeof(SpriteRenderer));
        return enemy;
    }

    static T Launcher<T>(GameObject enemy, GameObject missile, GameObject set) where T : Component
    {
        // The launcher is a child 0.5 above the enemy and named after it.
        T launcher = Go(enemy.name + "Launcher", enemy.transform, 0, 0.5f, typeof(T)).GetComponent<T>();
        SetField(launcher, "missile", missile);
        SetField(launcher, "parent", enemy);
        // TankMissile launchers get no setPref; the other launcher types get the set they belong
        // to.
        if (typeof(T) != typeof(TankMissile)) SetField(launcher, "setPref", set);
        return launcher;
    }

    static void FacebookMenus()
    {
        foreach (string menu in new[] { "AccessTokenMenu", "AppEvents", "AppLinks" })
            Go(menu, null, 0, 0, typeof(GameLoader).Assembly.GetType("Facebook.Unity.Example." + menu));
    }

    static void ScrollExample(Type sceneType, Type scrollViewType)
    {
        // The scroll view is placed under a new canvas centred at 960, 540.
        GameObject scrollView = Ui("ScrollView", Ui("Canvas", null, 960, 540).transform, 0, 0, scrollViewType);
        // The example script's scrollView field is set to the scroll view component by reflection.
        SetField(Go("Example", null, 0, 0, sceneType).GetComponent(sceneType), "scrollView", scrollView.GetComponent(scrollViewType));
    }

    /// <summary>The cubes shop: a world row of skin cubes at y 2 dragged past a picker, and a UI strip.</summary>
    static void CubesShop()
    {
        Camera();
        Sprite[] sprites = { new Sprite("cube_default"), new Sprite("cube_red"), new Sprite("cube_camo"), new Sprite("cube_gold"), new Sprite("cube_vip") };
        GameObject cubes = Go("Cubes", null, 0, 2);
        // Bases to destroy per cube, rising from 0 to 10.
        int[] basesToDestroy = { 0, 1, 3, 6, 10 };
        for (int i = 0; i < sprites.Length; i++)
        {
            // Cubes are 8 apart, x 0 to 32, in the row at y 2, and scaled 1.5.
            GameObject cube = Box("Cube" + i, cubes.transform, i * 8, 0, 1f, 1f, "Skin", typeof(SpriteRenderer), typeof(SkinUnlocker));
            cube.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            cube.GetComponent<SpriteRenderer>().sprite = sprites[i];
            cube.GetComponent<SkinUnlocker>().basesToDestroy = basesToDestroy[i];
        }
        // The drag area below the row gets the cubes row to move.
        Go("ShopArea", null, 0, -3, typeof(BoxCollider), typeof(ShopScroll)).GetComponent<ShopScroll>().cubes = cubes;
        GameObject shopHelicopter = Go("ShopHelicopter", null, 0, 100, typeof(SpriteRenderer));
        shopHelicopter.GetComponent<SpriteRenderer>().sprite = sprites[0];
        Transform canvas = Ui("Canvas", null, 960, 540).transform;
        // The picker is a 1 by 1 box at x 0, y 2, on the cubes' row.
        SkinPicker picker = Box("Picker", null, 0, 2, 1f, 1f, "Untagged", typeof(SkinPicker)).GetComponent<SkinPicker>();
        picker.helicopter = shopHelicopter;
        // Pick, picked and unlock buttons share one spot and start inactive.
        picker.pickButton = Inactive(Btn("PickCubeButton", canvas, 0, -300));
        picker.pickedButton = Inactive(Btn("PickedCubeButton", canvas, 0, -300));
        picker.unlockButton = Inactive(Btn("UnlockCubeButton", canvas, 0, -300));
        GameObject shopStrip = Ui("ShopStrip", canvas, 0, 200);
        // Strip items are 300 apart, one per sprite.
        for (int i = 0; i < sprites.Length; i++) Ui("ShopSkin" + i, shopStrip.transform, i * 300, 0, typeof(Image)).GetComponent<Image>().sprite = sprites[i];
        Ui("ShopStripArea", canvas, 0, 200, typeof(ScrollShop)).GetComponent<ScrollShop>().skins = shopStrip;
        // effectOnClick is added to a button with no listeners.
        Btn("ShopEffect", canvas, 0, -400).AddComponent<effectOnClick>();
    }
}
