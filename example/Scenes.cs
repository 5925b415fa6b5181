// The engine's part of the scenes: a builder per scene, registered with the engine stand-in by
// name and build index, that creates the objects the scripts find or are given, with their tags,
// layers, components, inspector values and blank placeholder art. No game logic lives here.
using System.Collections.Generic;
using EasyMobile;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

/// <summary>
/// Builds the three scenes in code. Register gives Host one builder per scene name. Each builder
/// creates GameObjects, attaches the game's MonoBehaviours and writes their inspector fields
/// directly, so the scripts find a fully wired scene. The private helpers wrap the repeated Unity
/// steps: create, parent, tag, activate, and add a Text, Image, Slider, AudioSource or BoxCollider.
/// Game puts every manager on one tagged object, cross-links them, then calls GameUI, Player,
/// Pools, World and TutorialPrefabs in that order, because Pools reads the player that Player
/// stored on GameManager and World looks up the object Pools tagged. Text labels serve as buttons
/// and panels, and clips carry only a name.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Host.RegisterScene("Intro", Intro);
        Host.RegisterScene("Lobby", Lobby);
        Host.RegisterScene("Game", Game);
    }

    // ---------------------------------------------------------------- helpers

    static GameObject Obj(string name, Transform parent = null, string tag = null, bool active = true)
    {
        // Creates the object at the scene root before parenting it.
        var go = new GameObject(name);
        // With worldPositionStays false, the new object's identity local transform is kept
        // relative to the parent, so it lands on the parent's origin instead of staying at the
        // world origin.
        if (parent != null) go.transform.SetParent(parent, false);
        // Unity throws when the tag is not defined in the project's tag list, so every tag passed
        // in here must exist there.
        if (tag != null) go.tag = tag;
        // Activation is applied last, after parent and tag. Components are added by callers
        // afterwards, so on an object created inactive their Awake is deferred by Unity until the
        // object is activated.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Overload for a GameObject parent that sets no tag. It reads parent.transform, so unlike the
    /// Transform overload it cannot take a null parent.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, bool active = true)
    {
        return Obj(name, parent.transform, null, active);
    }

    static Text Label(string name, GameObject parent, string text = "", bool active = true)
    {
        // Adds a UI Text on a new child of parent. The default text is empty, which is why the
        // lobby header and dead-screen fields start blank.
        Text label = Obj(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Canvas(string name, bool active = true)
    {
        // A root object with a Canvas component only, with no scaler or raycaster. Callers use the
        // returned GameObject as the parent of their UI.
        GameObject canvas = Obj(name, null, null, active);
        canvas.AddComponent<Canvas>();
        return canvas;
    }

    static Slider Bar(string name, GameObject parent, float max, string tag = null)
    {
        GameObject go = Obj(name, parent);
        // The tag is set here because the GameObject-parent overload of Obj takes no tag.
        if (tag != null) go.tag = tag;
        // The Fill child with its Image is created before the Slider and is the bar's only Image,
        // so GetComponentInChildren<Image> on the bar returns it.
        Obj("Fill", go).AddComponent<Image>();
        Slider slider = go.AddComponent<Slider>();
        // maxValue must be set before value, because Slider clamps value into its range and
        // maxValue defaults to 1. Setting value first would turn a maximum of 100 into a value of
        // 1 instead of a full bar.
        slider.maxValue = max;
        slider.value = max;
        return slider;
    }

    static Image Picture(string name, GameObject parent, string art = null, bool active = true)
    {
        Image image = Obj(name, parent, active).AddComponent<Image>();
        // Loads from a Resources folder under UI/, so art "Crate" loads "UI/Crate". A missing
        // asset makes Resources.Load return null and the Image has no sprite. A null art skips
        // loading entirely.
        if (art != null) image.sprite = Resources.Load<Sprite>("UI/" + art);
        return image;
    }

    static AudioSource Audio(string name, GameObject parent)
    {
        return Obj(name, parent).AddComponent<AudioSource>();
    }

    static AudioClip Clip(string name)
    {
        // Each call builds a separate clip carrying only its name, so two calls with the same name
        // give two distinct clips, not a shared one.
        return new AudioClip { name = name };
    }

    /// <summary>
    /// Size is in the collider's local space and is multiplied by the object's scale, so the
    /// player's size-1 box at scale 4 spans 4 units per side. A trigger reports overlaps, while a
    /// non-trigger box is solid.
    /// </summary>
    static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    static GameObject Scaled(GameObject go, float scale)
    {
        // Scale 0 keeps an object active yet invisible, the way the result panel starts. Scale 0.5
        // halves the tutorial dialog boxes.
        go.transform.localScale = Vector3.one * scale;
        return go;
    }

    // ---------------------------------------------------------------- Intro (0)

    static void Intro()
    {
        // The data controller outlives the title (DontDestroyOnLoad); a reload of the title keeps
        // the one that is already there.
        if (GameObject.FindWithTag("DataController") == null) Obj("DataController", null, "DataController").AddComponent<DataController>();

        // Created before the buttons and dialogs below because every one of them is parented to
        // it.
        GameObject canvas = Canvas("Canvas");
        var intro = Obj("IntroManager").AddComponent<IntroManager>();
        intro.playableDirector = Obj("Timeline").AddComponent<PlayableDirector>();
        // Looked up again rather than kept from the line above, so it resolves both when the
        // controller was just created and when an earlier one survived a previous load.
        intro.dataController = GameObject.FindWithTag("DataController").GetComponent<DataController>();
        intro.bl_SceneLoader = Obj("SceneLoader").AddComponent<bl_SceneLoader>();
        // The buttons are Text labels. Lobby and Start start visible, while Normal, Hard and Back
        // start inactive, so only the first choice shows at load.
        intro.lobbyButton = Label("LobbyButton", canvas, "Lobby").gameObject;
        intro.startButton = Label("StartButton", canvas, "Start").gameObject;
        intro.normalButton = Label("NormalButton", canvas, "Normal", false).gameObject;
        intro.hardButton = Label("HardButton", canvas, "Hard", false).gameObject;
        intro.backButton = Label("BackButton", canvas, "Back", false).gameObject;
        // This label is created but never handed to IntroManager.
        Label("LinkButton", canvas, "Studio");
        intro.background = Obj("Background", canvas, false);
        intro.internetDisconnetion = Label("InternetDisconnection", canvas, "No internet connection").gameObject;
        // Unlike the other hidden dialogs, this one stays active and is hidden only by its zero
        // scale.
        intro.internetDisconnetion.transform.localScale = Vector3.zero;
        intro.dataInitFailed = Label("DataInitFailed", canvas, "Could not sign in. Retry?", false).gameObject;
        intro.agree = Label("AgreeAds", canvas, "Ads use your data. Agree?", false).gameObject;
        // QuitDialog is shared with the game scene's static canvas.
        intro.quit = QuitDialog(canvas);
        // Both sources sit on the IntroManager object itself: one for music and one for effects.
        intro.bgmSource = Audio("BGM", intro.gameObject);
        intro.effectSource = Audio("Effect", intro.gameObject);
        intro.buttonSound = Clip("Button");
    }

    static GameObject QuitDialog(GameObject canvas)
    {
        // Builds an inactive labelled dialog that carries QuitButton, its own AudioSource on the
        // same object, and a Popup clip.
        GameObject dialog = Label("QuitDialog", canvas, "Quit the game?", false).gameObject;
        var quit = dialog.AddComponent<QuitButton>();
        quit.audioSource = dialog.AddComponent<AudioSource>();
        quit.popupSound = Clip("Popup");
        return dialog;
    }

    // ---------------------------------------------------------------- Lobby (1)

    static void Lobby()
    {
        // Tagged MainCamera so Camera.main returns it. It starts 10 up and 30 back from the
        // origin.
        GameObject camera = Obj("LobbyCamera", null, "MainCamera");
        camera.transform.position = new Vector3(0, 10, -30);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraMovement>();

        GameObject canvas = Canvas("Canvas");
        var lobby = Obj("LobbyManager").AddComponent<LobbyManager>();
        // All eight header labels are children of one Header object and start with empty text.
        lobby.header = Obj("Header", canvas);
        lobby.ruby = Label("Rubies", lobby.header);
        lobby.sapphire = Label("Sapphires", lobby.header);
        lobby.treasureRemainText = Label("Chests", lobby.header);
        lobby.doublerBoostRemainText = Label("DoublerBoosters", lobby.header);
        lobby.chargingBoostRemainText = Label("ChargingBoosters", lobby.header);
        lobby.upgradeHealthText = Label("HealthUpgrade", lobby.header);
        lobby.upgradeFuelTankText = Label("FuelUpgrade", lobby.header);
        lobby.upgradeBoostText = Label("BoostUpgrade", lobby.header);

        var store = Obj("StoreManager").AddComponent<StoreManager>();
        // StoreManager receives the LobbyManager and the main canvas directly rather than
        // searching for them.
        store.lobbyManager = lobby;
        store.mainCanvas = canvas;
        store.characterShop = Obj("CharacterShop", canvas);
        // All three shops start open, so StoreManager's Start finds their price labels.
        store.planeShop = Obj("PlaneShop", canvas);
        store.upgradeShop = Obj("UpgradeShop", canvas);
        // Character prices rise from 0 to 1000 and colour prices from 0 to 260, both as plain int
        // arrays.
        store.characterPrice = new[] { 0, 20, 100, 150, 200, 250, 300, 350, 400, 450, 500, 1000 };
        store.colorPrice = new[] { 0, 5, 50, 80, 110, 140, 170, 200, 230, 260 };
        store.priceText = new GameObject[11];
        store.ownedText = new GameObject[11];
        // Each slot, Character1 to Character11, holds a Price label and an inactive Owned label
        // built in the same iteration, so priceText[i] and ownedText[i] always belong to one slot.
        for (int i = 0; i < 11; i++)
        {
            GameObject slot = Obj("Character" + (i + 1), store.characterShop);
            store.priceText[i] = Label("Price", slot).gameObject;
            store.ownedText[i] = Label("Owned", slot, "Owned", false).gameObject;
        }
        store.colorPriceText = new GameObject[9];
        store.colorOwnedText = new GameObject[9];
        // The same pairing applies to Colour1 to Colour9 under the plane shop.
        for (int i = 0; i < 9; i++)
        {
            GameObject slot = Obj("Colour" + (i + 1), store.planeShop);
            store.colorPriceText[i] = Label("Price", slot).gameObject;
            store.colorOwnedText[i] = Label("Owned", slot, "Owned", false).gameObject;
        }
        // These three upgrade labels are plain text that no field refers to. Only the +3 effect
        // icon is handed to StoreManager, and it starts inactive.
        Label("Health", store.upgradeShop, "Health +3 (30 sapphires)");
        Label("Fuel", store.upgradeShop, "Fuel +3 (30 sapphires)");
        Label("Boost", store.upgradeShop, "Boost +3 (30 sapphires)");
        store.upgradeEffectIcon = Label("UpgradeEffect", store.upgradeShop, "+3", false).gameObject;

        // The ruby, sapphire, treasure and no-ads shops start inactive, unlike the three shops
        // above.
        store.rubyShop = Obj("RubyShop", canvas, false);
        store.sapphireShop = Obj("SapphireShop", canvas, false);
        store.exchangeNumber = Label("ExchangeNumber", store.sapphireShop);
        store.treasureShop = Obj("TreasureShop", canvas, false);
        store.treasureShining = Obj("Shining", store.treasureShop);
        // The chest image loads UI/treasure_closed2 through Picture, while Key and Shining are
        // empty objects.
        store.treasureChest = Picture("Chest", store.treasureShop, "treasure_closed2");
        store.key = Obj("Key", store.treasureShop);
        store.shine = Picture("Shine", store.treasureShop);
        // Alpha 0 makes the shine fully transparent while still active, so it shows nothing until
        // its colour changes.
        store.shine.color = new Color(1, 1, 1, 0);
        store.noAdsShop = Obj("NoAdsShop", canvas, false);
        store.removeAdsButton = Label("RemoveAdsButton", store.noAdsShop, "Remove ads").gameObject;
        store.removeAdsMenuButton = Label("RemoveAdsMenuButton", canvas, "No ads").gameObject;
        // The two gem pictures get no sprite and start inactive.
        store.ruby = Picture("RubyGem", canvas, null, false).gameObject;
        store.sapphire = Picture("SapphireGem", canvas, null, false).gameObject;
        // Chest rewards are bounded to 10 to 30 rubies and 0 to 3 sapphires.
        store.treasureAmount = new TreasureAmount { rubyMin = 10, rubyMax = 30, sapphireMin = 0, sapphireMax = 3 };

        // Every popup below is a child of this inactive panel, so a popup shows only when both it
        // and the panel are active.
        store.questionPanel = Obj("QuestionPanel", canvas, false);
        var sound = Audio("PopupSound", store.gameObject);
        // The local function captures store and the single PopupSound source, so all fifteen
        // popups play through one AudioSource while each gets its own Popup clip.
        GameObject Popup(string name, string text)
        {
            GameObject panel = Label(name, store.questionPanel, text, false).gameObject;
            PopupUI popup = panel.AddComponent<PopupUI>();
            popup.audioSource = sound;
            popup.popupSound = Clip("Popup");
            return panel;
        }
        store.buyConfirm = Popup("BuyConfirm", "Buy it?");
        store.buySuccess = Popup("BuySuccess", "Bought!");
        store.buyFailed = Popup("BuyFailed", "Not enough gems.");
        store.purchaseConfirm = Popup("UpgradeConfirm", "Upgrade for 30 sapphires?");
        store.watchAdConfirm_Booster = Popup("WatchAdBooster", "Watch an ad for a doubler booster?");
        store.watchAdConfirm_Charging = Popup("WatchAdCharging", "Watch an ad for a charging booster?");
        store.watchAdConfirm_Treasure = Popup("WatchAdTreasure", "Watch an ad to open a chest?");
        store.exchangeConfirm = Popup("ExchangeConfirm", "Exchange rubies for sapphires?");
        store.exchangeSuccess = Popup("ExchangeSuccess", "Exchanged!");
        store.disconnetedNetwork = Popup("Disconnected", "No internet connection.");
        store.boosterCharged = Popup("BoosterCharged", "Booster charged!");
        store.thankPurchase = Popup("ThankPurchase", "Thank you for your purchase!");
        store.purchaseFailed = Popup("PurchaseFailed", "The purchase failed.");
        store.noTreasureChest = Popup("NoTreasureChest", "No chest left.");
        store.notReadyAds = Popup("NotReadyAds", "No ad is ready.");
        // GetTreasure sits in the same panel but is a plain object without PopupUI.
        store.getTreasure = Obj("GetTreasure", store.questionPanel, false);

        // The tutorial and difficulty panels belong to LobbyManager, and all of them start hidden.
        lobby.tutorial = Obj("Tutorial", canvas, false);
        lobby.tutorialConfirm = Obj("TutorialConfirm", canvas, false);
        lobby.initialize = Obj("Initialize", canvas, false);
        lobby.getStarHelp = Obj("GetStarHelp", canvas, false);
        lobby.tutorialHasCompleted = Obj("TutorialHasCompleted", canvas, false);
        lobby.selectDifficulty = Obj("SelectDifficulty", canvas, false);

        // Two more sources sit on StoreManager's object beside PopupSound: one for UI sounds and
        // one for effects.
        store.audioSource = Audio("UISound", store.gameObject);
        store.effectAudioSource = Audio("EffectSound", store.gameObject);
        store.buttonSound = Clip("Button");
        store.tapSound = Clip("Tap");
        store.successSound = Clip("Success");
        store.failedSound = Clip("Failed");
        store.plusSound = Clip("Plus");
        store.minusSound = Clip("Minus");
        store.scoringSound = Clip("Scoring");
        store.treasureSound = Clip("Treasure");
    }

    // ---------------------------------------------------------------- Game (2)

    // Level lengths: a level is 100 progress (10,000 units); spawn zones cover five of them.
    const float ZoneSpacing = 300f;
    /// <summary>
    /// With a spacing of 300, World places zones at z 300, 600 and so on up to 59,700. That makes
    /// 199 zones, the last lying beyond 50,000, the end of five levels.
    /// </summary>
    const float WorldLength = 60000f;

    static void Game()
    {
        // Every manager is a component on this one object tagged GameManager.
        GameObject manager = Obj("GameManager", null, "GameManager");
        var game = manager.AddComponent<GameManager>();
        var audio = manager.AddComponent<AudioManager>();
        var bonus = manager.AddComponent<BonusManager>();
        var boast = manager.AddComponent<BoastManager>();
        var boss = manager.AddComponent<BossManager>();
        var crates = manager.AddComponent<CrateManager>();
        var fuelGauge = manager.AddComponent<FuelGaugeManager>();
        var level = manager.AddComponent<LevelManager>();
        var score = manager.AddComponent<ScoreManager>();
        var weather = manager.AddComponent<WeatherManager>();
        var tutorial = manager.AddComponent<TutorialManager>();
        // Added disabled, so its Update and other enabled-only callbacks do not run until
        // something enables it. Its Awake still runs because the object is active.
        tutorial.enabled = false;
        // The two BonusItem components share one object and are told apart only by the two
        // references stored below, since GetComponent<BonusItem> returns the first.
        var fuelItem = manager.AddComponent<BonusItem>();
        var healthItem = manager.AddComponent<BonusItem>();
        fuelItem.addValue = 30;
        healthItem.addValue = 30;

        // Chained assignment evaluates right to left, so every listed field receives the same
        // AudioManager instance. The lines below follow the same pattern.
        game.audioManager = boast.audioManager = boss.audioManager = crates.audioManager = fuelGauge.audioManager = level.audioManager = audio;
        game.bonusManager = level.bonusManager = bonus;
        game.boastManager = level.boastManager = boast;
        game.bossManager = boss;
        game.crateManager = level.crateManager = crates;
        game.fuelGaugeManager = boast.fuelGaugeManager = fuelGauge;
        game.levelManager = level;
        game.scoreManager = level.scoreManager = score;
        game.weatherManager = boss.weatherManager = weather;
        game.tutorialManager = tutorial;
        // Every manager that needs GameManager gets it here, the disabled TutorialManager
        // included.
        bonus.gameManager = boast.gameManager = boss.gameManager = crates.gameManager = fuelGauge.gameManager = level.gameManager = score.gameManager = tutorial.gameManager = game;
        bonus.fuelItemApply = fuelItem;
        bonus.healthItemApply = healthItem;

        // Audio
        audio.m_BGMAudio = Audio("BGM", manager);
        // The low-pass filter sits on the BGM source's own object, so it filters only that
        // source's output.
        audio.m_LowPassFilter = audio.m_BGMAudio.gameObject.AddComponent<AudioLowPassFilter>();
        audio.m_PlayerAudio = Audio("Engine", manager);
        audio.m_PlayerEffectAudio = Audio("PlayerEffect", manager);
        audio.m_EffectAudio = Audio("Effect", manager);
        audio.m_UIAudio = Audio("UI", manager);
        audio.m_WarningAudio = Audio("Warning", manager);
        audio.m_WeatherAudio = Audio("Weather", manager);
        // SFXVolume receives an AudioSource, not a number.
        audio.SFXVolume = Audio("SFX", manager);
        // Five theme clips in order. Index 0, Ocean, is assigned to the BGM source and played at
        // build time.
        audio.m_inGameBGMClip = new[] { Clip("Ocean"), Clip("Glacier"), Clip("Grassland"), Clip("Desert"), Clip("Volcano") };
        audio.m_ChargingCrateClip = Clip("ChargingCrate");
        audio.m_FuelGettingClip = Clip("FuelGetting");
        audio.m_RepairGettingClip = Clip("RepairGetting");
        audio.m_MissionCompletedClip = Clip("MissionCompleted");
        audio.m_InputBonusItemClip = Clip("InputBonusItem");
        audio.m_PlayerCrashClip1 = Clip("Crash1");
        audio.m_PlayerCrashClip2 = Clip("Crash2");
        audio.m_PlayerCrashClip3 = Clip("Crash3");
        audio.m_PlayerDiedClip = Clip("Died");
        audio.m_PlayerWarningClip = Clip("Warning");
        audio.m_BGMAudio.clip = audio.m_inGameBGMClip[0];
        // The BGM loops, and playback starts while the scene is still being built.
        audio.m_BGMAudio.loop = true;
        audio.m_BGMAudio.Play();
        audio.m_PlayerAudio.Play();

        // Camera, light, weather
        GameObject rig = Obj("CameraRig");
        rig.AddComponent<CameraShake>();
        // The camera's offset of (0, 30, -20) is local to CameraRig, the object carrying
        // CameraShake.
        GameObject camera = Obj("MainCamera", rig.transform, "MainCamera");
        camera.transform.localPosition = new Vector3(0, 30, -20);
        Camera cam = camera.AddComponent<Camera>();
        cam.orthographic = true;
        // An orthographic size of 20 is half the view height, so the view covers 40 units
        // vertically.
        cam.orthographicSize = 20;
        boss.directLight = Obj("Sun").AddComponent<Light>();
        weather.rain = Obj("Rain").AddComponent<ParticleSystem>();

        // Game values
        game.playerSpawnPoint = Obj("PlayerSpawnPoint").transform;
        game.playerSpawnPoint.position = new Vector3(0, 2, 0);
        game.waitControlTime = 4;
        game.amountOfRock = 1;
        game.expolsionSound = Clip("Explosion");
        game.deadSound = Clip("Dead");
        game.tapSound = Clip("Tap");
        game.puaseSound = Clip("Pause");
        game.playSound = Clip("Play");
        boss.bossSpawnPoint = 70;
        boss.spawnDistAfterPlayer = 150;
        boss.bossBGMClip = Clip("Boss");
        boss.wheatherClip = Clip("Rain");
        boss.thunderClip = Clip("Thunder");
        boss.warningClip = Clip("BossWarning");
        boast.boastValue = 20;
        boast.boastFuelCost = 0.5f;
        boast.boastInterval = 3;
        boast.boostHeight = 12;
        boast.playerHeight = 5;
        crates.crateCount = 5;
        crates.timer = 2;
        crates.dropSound = Clip("Drop");
        // The crate side view gets its own untagged camera object, so Camera.main still returns
        // the main camera.
        crates.renderCamera = Obj("SideCamera");
        crates.renderCamera.AddComponent<Camera>();
        fuelGauge.m_ReduceForTime = 1;
        fuelGauge.m_ReduceValue = 0.4f;
        level.timeForSP = 300;
        level.hitForSP = 3;
        level.deliveryForSP = 3;
        level.perpectDelivery = Clip("PerfectDelivery");
        level.scoringSound = Clip("Scoring");
        level.rubySound = Clip("Ruby");
        level.effectAudioSource = Audio("ResultSound", manager);

        // The order matters. GameUI needs the links made above, Pools writes the damage list into
        // the player that Player creates, and World finds the pool object that Pools tags.
        GameUI(game, level, boast, boss, crates, fuelGauge, bonus, score);
        Player(game);
        Pools(game, boss, crates);
        World(game);
        TutorialPrefabs(game, tutorial);
    }

    static void GameUI(GameManager game, LevelManager level, BoastManager boast, BossManager boss, CrateManager crates,
        FuelGaugeManager fuelGauge, BonusManager bonus, ScoreManager score)
    {
        // The Canvas component is also stored, read back from the object that the Canvas helper
        // created.
        GameObject main = game.mainCanvas = Canvas("MainCanvas");
        game.canvas = main.GetComponent<Canvas>();
        level.topBar = Obj("TopBar", main);
        // The health and fuel bars start full at 100 of 100 and carry the HealthUI and FuelUI
        // tags.
        Slider health = Bar("HealthBar", level.topBar, 100, "HealthUI");
        game.healthSlider = level.healthSlider = health;
        level.healthUI = health.gameObject;
        Label("HealthPoint", level.topBar).gameObject.AddComponent<HealthPoint>();
        Slider fuel = Bar("FuelBar", level.topBar, 100, "FuelUI");
        game.fuelSlider = level.fuelSlider = fuelGauge.fuelSlider = fuel;
        level.fuelUI = fuelGauge.fuelUI = fuel.gameObject;
        fuelGauge.backgroundImage = Picture("FuelBackground", fuel.gameObject);
        // The progress bar also runs 0 to 100, but is reset to 0 right after Bar filled it.
        game.progressBar = Bar("Progress", level.topBar, 100);
        game.progressBar.value = 0;
        game.rubyText = Label("Rubies", level.topBar, "0");
        score.scoreText = Label("Score", level.topBar, "0");
        level.crate = new Image[5];
        // Five slots, CrateSlot1 to CrateSlot5, each load UI/Crate, the same count as crateCount
        // set in Game.
        for (int i = 0; i < 5; i++) level.crate[i] = Picture("CrateSlot" + (i + 1), level.topBar, "Crate");
        game.rubyBoost = Label("DoublerBooster", main, "x2 rubies", false).gameObject;
        game.chargingBoost = boast.chargingBoost = Obj("ChargingBooster", main, false);
        boast.chargingBoostImage = game.chargingBoost.AddComponent<Image>();
        // Index 0 is the Ready label and index 1 the label showing 3. Both start hidden.
        game.startImage = new[] { Label("Ready", main, "Ready", false).gameObject, Label("Go", main, "3", false).gameObject };
        game.warning = Obj("Warning", main);
        boss.warningUI = Obj("BossWarning", main);
        boss.warningText = Label("Text", boss.warningUI, "WARNING");
        boast.SliderUI = Obj("BoostButton", main);
        // The readiness bar runs 0 to 1 and starts full. sliderImage resolves to its Fill child,
        // since the Slider object itself carries no Image.
        boast.readySlider = Bar("Ready", boast.SliderUI, 1);
        boast.sliderImage = boast.readySlider.GetComponentInChildren<Image>();
        boast.info = Obj("BoostInfo", main, false);
        boast.infoText = Label("Text", boast.info, "Boost is recharging");
        bonus.bonusButton = Obj("BonusButton", main);
        bonus.buttonImage = bonus.bonusButton.AddComponent<Image>();
        // Index 0 is the fuel item and index 1 the repair item, both hidden.
        bonus.bonusItem = new[] { Label("FuelItem", bonus.bonusButton, "Fuel", false).gameObject, Label("HealthItem", bonus.bonusButton, "Repair", false).gameObject };
        crates.sideScreen = Obj("SideScreen", main, false);
        crates.prepareText = Label("PrepareText", main, "Preparing the next crate", false);
        crates.noMoreText = Label("NoMoreText", main, "No more crates", false);
        // Built with the Transform overload of Obj, the one that accepts a tag.
        Obj("ControlButtons", main.transform, "ControlButton").AddComponent<PlayerControlButton>();
        Label("DropButton", main, "Drop");

        GameObject stat = game.staticCanvas = Canvas("StaticCanvas");
        game.pauseButton = Label("PausePanel", stat, "Paused: Resume / Restart / Lobby / Options / Quit", false).gameObject;
        game.pauseButtoninTutorial = Label("TutorialPausePanel", stat, "Paused: Resume / Skip the tutorial", false).gameObject;
        game.optionPanel = Obj("OptionPanel", stat, false);
        game.vibrationToggle = Obj("Vibration", game.optionPanel).AddComponent<Toggle>();
        game.acceptQuitButton = Label("AcceptQuit", stat, "Quit to the lobby?", false).gameObject;
        game.tutorialSkipConfirm = Label("TutorialSkipConfirm", stat, "Skip the tutorial?", false).gameObject;
        game.quit = QuitDialog(stat);

        // The dead canvas and the result canvas both start inactive.
        GameObject dead = game.deadCanvas = Canvas("DeadCanvas", false);
        game.score = Label("Score", dead);
        game.flightDist = Label("FlightDistance", dead);
        game.ruby = Label("Rubies", dead);
        Label("Buttons", dead, "Continue / Restart / Lobby");

        GameObject result = level.resultCanvas = Canvas("ResultCanvas", false);
        // The panel and its reward, trophy and stars start at scale 0. Children inherit the
        // panel's scale, so nothing inside shows until the panel itself is scaled up.
        level.resultPanel = Scaled(Obj("ResultPanel", result), 0);
        level.gameTime = Label("Time", level.resultPanel, "00 : 00");
        level.score = Label("Score", level.resultPanel, "0");
        level.getRuby = Label("Rubies", level.resultPanel, "0");
        level.delivery = Label("Deliveries", level.resultPanel, "0");
        level.reward = Scaled(Obj("Reward", level.resultPanel), 0);
        level.rewardText = Label("Text", level.reward, "0");
        level.trophy = Scaled(Obj("Trophy", level.resultPanel), 0);
        level.star = new[] { Scaled(Obj("Star1", level.resultPanel), 0), Scaled(Obj("Star2", level.resultPanel), 0), Scaled(Obj("Star3", level.resultPanel), 0) };
        level.rubyLight = Obj("RubyLight", level.resultPanel);
        level.rubyLight_2 = Obj("RubyLight2", level.resultPanel);
        level.normalButton = Label("NextLevelButtons", level.resultPanel, "Next level / Next level with an ad").gameObject;
        level.finishButton = Label("FinishButton", level.resultPanel, "Finish", false).gameObject;
        // The two cannons come from Host.NewPrefab, while the confetti rain is an ordinary scene
        // object.
        level.confettiCannon1 = Host.NewPrefab("ConfettiCannon");
        level.confettiCannon1.AddComponent<ParticleSystem>();
        level.confettiCannon2 = Host.NewPrefab("ConfettiTheater");
        level.confettiCannon2.AddComponent<ParticleSystem>();
        level.confettiRain = Obj("ConfettiRain");
        level.confettiRain.AddComponent<ParticleSystem>();
    }

    /// <summary>
    /// The player prefab: tag Player on layer 11, its box, the model with the propeller, the light,
    /// and the fifteen particle systems the scripts index (0 boost, 1 smoke, 3 repair, 8 explosion,
    /// 14 fuel); the twelve pilot models each have an Animator, and the last one rolls.
    /// </summary>
    static void Player(GameManager game)
    {
        GameObject player = game.player = Host.NewPrefab("Player");
        player.tag = "Player";
        player.layer = 11;
        player.transform.localScale = Vector3.one * 4;
        Box(player, Vector3.one, false);
        var control = player.AddComponent<PlayerControl>();
        control.playerMaxSpeed = 50;
        control.rotationY = 30;
        control.rotationZ = 30;
        control.rotationTime = 1;
        control.Height = 5;
        // The plane is bounded to x -35 to 35, the same span the spawn zones use for placement.
        control.minX = -35;
        control.maxX = 35;
        var health = player.AddComponent<PlayerHealth>();
        health.m_ColorChangingTime = 0.5f;
        health.m_DefaultDamageValue = 10;
        health.m_BossDamageValue = 30;
        // The model child tagged PlayerModel doubles as PlayerHealth's playerModel.
        GameObject model = health.playerModel = Obj("PlayerModel", player.transform, "PlayerModel");
        model.AddComponent<PlayerRotateWithHeight>().rotateAngle = 1;
        var propeller = Obj("Propeller", model).AddComponent<Propeller>();
        propeller.speed = 30;
        var light = Obj("PlayerLight", player.transform, "PlayerLight");
        light.AddComponent<Light>();
        // Children are appended in array order, so a new effect must go at the end to keep the
        // indexed positions unchanged.
        string[] particles = { "Boost", "Smoke", "Engine", "Repair", "Spark", "Trail1", "Trail2", "Dust", "Explosion", "Splash", "Ruby", "Crate", "Heal", "Wind", "Fuel" };
        foreach (string particle in particles) Obj(particle + "Effect", player.transform).AddComponent<ParticleSystem>();

        game.pilotModel = new GameObject[12];
        for (int i = 0; i < 12; i++)
        {
            // Named Pilot0 to Pilot11, so the index i always matches the number in the name.
            game.pilotModel[i] = Host.NewPrefab("Pilot" + i);
            game.pilotModel[i].AddComponent<Animator>();
        }
        var roll = game.pilotModel[11].AddComponent<RotationZ>();
        roll.rotationAngle = 30;
        roll.rotationTime = 0.5f;
    }

    /// <summary>
    /// The pools (tag ObjectPool) with a placeholder prefab, carrying the scripts it needs, for
    /// every name the scripts pop; the obstacle prefabs also make PlayerHealth's damage list.
    /// </summary>
    static void Pools(GameManager game, BossManager boss, CrateManager crates)
    {
        // Tagged ObjectPool so World can find it. BossManager and CrateManager share this same
        // object.
        GameObject pools = Obj("Pools", null, "ObjectPool");
        boss.objectPool = crates.pool = pools;
        // objects feeds ObjectPool and obstacles feeds ObstaclePool. damage becomes PlayerHealth's
        // obstacle array, and only hazards go into it.
        var objects = new List<GameObject>();
        var obstacles = new List<GameObject>();
        var damage = new List<Obstacle>();

        GameObject Item(string name, string tag)
        {
            // Each pickup sits at y 5 with a 3-unit trigger box and is added to the object pool
            // list.
            GameObject item = Host.NewPrefab(name);
            item.tag = tag;
            item.transform.position = new Vector3(0, 5, 0);
            Box(item, new Vector3(3, 3, 3), true);
            objects.Add(item);
            return item;
        }
        Item("Ruby", "Ruby").AddComponent<ItemManager>();
        Item("Repair", "Repair").AddComponent<ItemManager>();
        Item("TreasureChest", "Treasure").AddComponent<ItemManager>();
        // Fuel gets FuelManager instead of ItemManager, adding 30, with positionY 5.
        var fuel = Item("Fuel", "Fuel").AddComponent<FuelManager>();
        fuel.fuelAddValue = 30;
        fuel.rotatingSpeed = 2;
        fuel.positionY = 5;
        GameObject crate = Host.NewPrefab("Crate");
        Box(crate, new Vector3(2, 2, 2), true);
        // crates.dropCrate refers to the component on this pooled prefab, whose lifeTime is 5.
        crates.dropCrate = crate.AddComponent<DropCrate>();
        crates.dropCrate.lifeTime = 5;
        objects.Add(crate);
        foreach (string name in new[] { "Lighthouse1", "Lighthouse2", "Lighthouse3", "AntarcticBase", "GrassBase", "DesertBase", "VolcanicBase" })
        {
            // Seven destinations tagged Destination stand at y -20 with a trigger 60 high. Each
            // box therefore spans y -50 to 10, reaching above y 5, where pickups and zones sit.
            GameObject destination = Host.NewPrefab(name);
            destination.tag = "Destination";
            destination.transform.position = new Vector3(0, -20, 0);
            Box(destination, new Vector3(16, 60, 16), true);
            objects.Add(destination);
        }

        GameObject Hazard<T>(string name, Vector3 size, int damageValue, float y = 0) where T : MonoBehaviour
        {
            // Hazards get solid boxes, unlike the trigger pickups. Each is recorded twice: in
            // obstacles for the pool, and in damage with its value.
            GameObject hazard = Host.NewPrefab(name);
            hazard.tag = "Obstacle";
            hazard.transform.position = new Vector3(0, y, 0);
            Box(hazard, size, false);
            hazard.AddComponent<T>();
            obstacles.Add(hazard);
            // Integer division by 5 gives the shake, so damage 5 gives 1, 15 gives 3 and 25 gives
            // 5.
            damage.Add(new Obstacle { prefab = hazard, damageValue = damageValue, cameraShakeValue = damageValue / 5 });
            return hazard;
        }
        var rock = new Vector3(4, 20, 4);
        // These loops build BRock, DRock and Glacier 1 to 3, with damage 5, 15 and 15. The next
        // loop adds two each of six kinds. With the singles and the birds, the damage list holds
        // 27 entries.
        for (int i = 1; i <= 3; i++)
        {
            Hazard<ObstacleManager>("BRock" + i, rock, 5);
            Hazard<ObstacleManager>("DRock" + i, rock, 15);
            Hazard<ObstacleManager>("Glacier" + i, rock, 15);
        }
        for (int i = 1; i <= 2; i++)
        {
            Hazard<ObstacleManager>("SeaStack" + i, new Vector3(8, 30, 8), 10);
            Hazard<MountainManager>("Mountain" + i, new Vector3(20, 40, 20), 25);
            Hazard<MountainManager>("GlacierMountain" + i, new Vector3(20, 40, 20), 25);
            Hazard<ObstacleManager>("RRock" + i, rock, 15);
            Hazard<ObstacleManager>("Phyramid" + i, new Vector3(16, 30, 16), 20);
            Hazard<ObstacleManager>("Balloon" + i, new Vector3(4, 6, 4), 10, 6);
        }
        Hazard<ObstacleManager>("Wreck", new Vector3(10, 10, 10), 15);
        Hazard<ObstacleManager>("Sphinx", new Vector3(16, 30, 16), 20);
        Hazard<ObstacleManager>("Volcano", new Vector3(20, 40, 20), 25);
        foreach (string name in new[] { "Seagull", "Eagle" })
        {
            // Hazard returns the GameObject, so the FlyingManager it added is fetched back with
            // GetComponent to set its speed.
            var bird = Hazard<FlyingManager>(name, new Vector3(2, 2, 2), 5, 5).GetComponent<FlyingManager>();
            bird.speed = 10;
            bird.gameObject.AddComponent<Animator>();
        }
        // The flock is one hazard with one 6×3×6 box. Its three Gull children each carry
        // GroupFlyingManager, an Animator and an AudioSource, but no collider of their own.
        GameObject flock = Hazard<FlyingManager>("Seagulls", new Vector3(6, 3, 6), 10, 5);
        flock.GetComponent<FlyingManager>().speed = 8;
        for (int i = 0; i < 3; i++)
        {
            var member = Obj("Gull" + i, flock.transform).AddComponent<GroupFlyingManager>();
            member.speed = 2;
            member.m_Animator = member.gameObject.AddComponent<Animator>();
            member.cryingAudio = member.gameObject.AddComponent<AudioSource>();
            member.cryingSound = new[] { Clip("Gull") };
        }
        foreach (string name in new[] { "Tornado", "SeaTornado", "SandTornado", "FireTornado" })
        {
            // Tornadoes enter the obstacle pool only, not the damage list, and get trigger boxes
            // 30 high.
            GameObject tornado = Host.NewPrefab(name);
            tornado.tag = "Tornado";
            tornado.transform.position = new Vector3(0, 5, 0);
            Box(tornado, new Vector3(3, 30, 3), true);
            tornado.AddComponent<Tornado>().speed = 3;
            obstacles.Add(tornado);
        }
        // The fireball is tagged Obstacle and pooled but left out of the damage list. Its
        // explosion is a separate prefab with a particle system.
        GameObject fireball = Host.NewPrefab("Fireball");
        fireball.tag = "Obstacle";
        Box(fireball, new Vector3(2, 2, 2), true);
        var drop = fireball.AddComponent<DropFireball>();
        drop.explotion = Host.NewPrefab("Explosion");
        drop.explotion.AddComponent<ParticleSystem>();
        obstacles.Add(fireball);

        // The pools are filled from the lists here, so every prefab must be added above. That
        // gives 12 in ObjectPool (4 pickups, the crate and 7 destinations) and 32 in ObstaclePool
        // (27 hazards, 4 tornadoes and the fireball).
        pools.AddComponent<ObjectPool>().prefabs = objects.ToArray();
        pools.AddComponent<ObstaclePool>().prefabs = obstacles.ToArray();
        var maps = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Finishlevel1 to Finishlevel5 each get a 200×200×20 trigger and a LandingPoint child
            // 3 up and 200 ahead along local z.
            maps[i] = Host.NewPrefab("Finishlevel" + (i + 1));
            Box(maps[i], new Vector3(200, 200, 20), true);
            var landing = maps[i].AddComponent<LandingTrigger>();
            landing.landingPoint = Obj("LandingPoint", maps[i].transform).transform;
            landing.landingPoint.localPosition = new Vector3(0, 3, 200);
        }
        pools.AddComponent<MapPool>().prefabs = maps;
        // Player must have run first, because this reads the PlayerHealth on the object Player
        // built.
        game.player.GetComponent<PlayerHealth>().obstacle = damage.ToArray();

        boss.bossList = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Boss1 to Boss5 are tagged Boss at y 5 with 20-unit trigger boxes, and belong to no
            // pool list.
            boss.bossList[i] = Host.NewPrefab("Boss" + (i + 1));
            boss.bossList[i].tag = "Boss";
            boss.bossList[i].transform.position = new Vector3(0, 5, 0);
            Box(boss.bossList[i], new Vector3(20, 20, 20), true);
        }
    }

    /// <summary>
    /// The ocean under the plane (tag Ocean), the rock and seagull switch, and spawn zones from the
    /// start to beyond the fifth finish.
    /// </summary>
    static void World(GameManager game)
    {
        GameObject ocean = Obj("Ocean", null, "Ocean");
        ocean.layer = 4;
        // Its top at y -2 lies below where the fuel dive's tween ends (y 0): the plane, still
        // flying nose down, sinks into it after the dive and, stopped there, stays in it.
        ocean.transform.position = new Vector3(0, -7, WorldLength / 2);
        // The box is 2000 wide and WorldLength + 2000 long around z 30,000, so it covers z -1000
        // to 61,000, past every spawn zone.
        Box(ocean, new Vector3(2000, 10, WorldLength + 2000), true);

        GameObject zoneSwitch = Obj("RockAndSeagullSwitch");
        zoneSwitch.layer = 2;
        // The switch sits at z 50, ahead of the first zone at z 300.
        zoneSwitch.transform.position = new Vector3(0, 5, 50);
        Box(zoneSwitch, new Vector3(200, 50, 10), true);
        zoneSwitch.AddComponent<RockAndSeagullSwitch>();

        // Pools must have run first. Otherwise FindWithTag returns null and every zone gets a null
        // objectPool.
        GameObject pools = GameObject.FindWithTag("ObjectPool");
        // z starts one spacing in, not at 0, and stays below WorldLength.
        for (float z = ZoneSpacing; z < WorldLength; z += ZoneSpacing)
        {
            GameObject go = Obj("SpawnZone");
            go.layer = 2;
            go.transform.position = new Vector3(0, 5, z);
            // Each zone is a thin trigger wall, 200 wide, 60 high and 4 deep, standing across the
            // flight path.
            Box(go, new Vector3(200, 60, 4), true);
            var zone = go.AddComponent<ObstacleSpawning>();
            zone.objectPool = pools;
            zone.gameManager = game;
            // Counts and chances are identical for every zone. The chances are fractions, for
            // example 0.6 for rubies and 0.1 for treasure.
            zone.amountOfRuby = 3;
            zone.rubySpawnChance = 0.6f;
            zone.amountOfFuel = 1;
            zone.fuelSpawnChance = 0.4f;
            zone.amountOfRepair = 1;
            zone.repairSpawnChance = 0.25f;
            zone.numberOfRock = 3;
            zone.numberOfStack = 2;
            zone.stackSpawnChance = 0.3f;
            zone.amountOfSeagull = 1;
            zone.amountOfSeagulls = 1;
            zone.amountOfWreck = 1;
            zone.wreckSpawnChance = 0.3f;
            zone.numberOfMountain = 2;
            zone.mountainkSpawnChance = 0.3f;
            zone.numberOfGlacierMountain = 2;
            zone.glacierMountainkSpawnChance = 0.3f;
            zone.amountOfEagle = 1;
            zone.numberOfRedRock = 2;
            zone.amountOfRedRock = 1;
            zone.amountOfSphinx = 1;
            zone.sphinxSpawnChance = 0.2f;
            zone.numberOfPhyramid = 2;
            zone.amountOfPhyramid = 1;
            zone.phyramidSpawnChance = 0.3f;
            zone.numberOfBalloon = 2;
            zone.amountOfBalloon = 1;
            zone.amountOfFireball = 1;
            zone.amountOfVolcano = 1;
            zone.volcanoSpawnChance = 0.2f;
            zone.amountOfTreasure = 1;
            zone.treasureSpawnChance = 0.1f;
            // Every kind lands 150 to 350 ahead (fireballs below), across the width the plane can
            // reach.
            zone.minX = zone.minX2 = zone.minX3 = zone.minX4 = zone.minX5 = zone.minX6 = zone.minX7 = zone.minX8 = zone.minX9 = zone.minX10
                = zone.minX11 = zone.minX12 = zone.minX14 = zone.minX15 = zone.minX16 = zone.minX17 = zone.minX18 = zone.minX19 = zone.minX20 = -35;
            zone.maxX = zone.maxX2 = zone.maxX3 = zone.maxX4 = zone.maxX5 = zone.maxX6 = zone.maxX7 = zone.maxX8 = zone.maxX9 = zone.maxX10
                = zone.maxX11 = zone.maxX12 = zone.maxX14 = zone.maxX15 = zone.maxX16 = zone.maxX17 = zone.maxX18 = zone.maxX19 = zone.maxX20 = 35;
            zone.minZ = zone.minZ2 = zone.minZ3 = zone.minZ4 = zone.minZ5 = zone.minZ6 = zone.minZ7 = zone.minZ8 = zone.minZ9 = zone.minZ10
                = zone.minZ11 = zone.minZ12 = zone.minZ14 = zone.minZ15 = zone.minZ16 = zone.minZ17 = zone.minZ18 = zone.minZ19 = zone.minZ20 = 150;
            zone.maxZ = zone.maxZ2 = zone.maxZ3 = zone.maxZ4 = zone.maxZ5 = zone.maxZ6 = zone.maxZ7 = zone.maxZ8 = zone.maxZ9 = zone.maxZ10
                = zone.maxZ11 = zone.maxZ12 = zone.maxZ14 = zone.maxZ15 = zone.maxZ16 = zone.maxZ17 = zone.maxZ18 = zone.maxZ19 = zone.maxZ20 = 350;
            // A fireball starts at y 50 and falls to the plane's height in 1.0 to 1.8 s, so it meets
            // the plane about 100 ahead of where the plane passed the zone.
            zone.minZ19 = 90;
            // These two lines must follow the chained assignments, which set index 19 to 150 and
            // 350 like the rest. Placed earlier, they would be overwritten.
            zone.maxZ19 = 115;
            // Only the first zone, at z 300, is kept on GameManager. Later iterations find it set
            // and skip.
            if (game.obstacleSpawning == null) game.obstacleSpawning = zone;
        }
    }

    /// <summary>
    /// The tutorial canvas (tag Tutorial) and its trigger zones, as prefabs TutorialManager copies
    /// in; the practice rocks come from the obstacle pool.
    /// </summary>
    static void TutorialPrefabs(GameManager game, TutorialManager tutorial)
    {
        // The canvas prefab carries TutorialScript and every hint label, each starting hidden.
        GameObject canvas = tutorial.tutorialCanvas = Host.NewPrefab("TutorialCanvas");
        canvas.tag = "Tutorial";
        canvas.AddComponent<Canvas>();
        var script = canvas.AddComponent<TutorialScript>();
        script.introPanel = Label("IntroPanel", canvas, "Welcome, pilot!", false).gameObject;
        script.healthIndicator = Label("HealthIndicator", canvas, "This is your health.", false).gameObject;
        script.moveIndicator = Label("MoveIndicator", canvas, "Steer left and right.", false).gameObject;
        // The finger is a child of the move hint, so it can show only while that hint is active.
        Picture("Finger", script.moveIndicator).gameObject.AddComponent<TutorialTouchIndicator>();
        script.extraIndicator = Label("ExtraIndicator", canvas, "Use your stored item.", false).gameObject;
        script.boastIndicator = Label("BoostIndicator", canvas, "Hold boost to speed up.", false).gameObject;
        script.destinationIndicator = Label("DestinationIndicator", canvas, "That lighthouse is a base.", false).gameObject;
        script.dropCrateIndicator = Label("DropCrateIndicator", canvas, "Drop a crate on it.", false).gameObject;
        script.crateIndicator = Label("CrateIndicator", canvas, "These are your crates.", false).gameObject;
        script.progressIndicator = Label("ProgressIndicator", canvas, "This is your progress.", false).gameObject;
        script.bossGoalIndicator = Label("BossGoalIndicator", canvas, "The boss waits here.", false).gameObject;
        script.scoreIndicator = Label("ScoreIndicator", canvas, "This is your score.", false).gameObject;
        script.fuelIndicator = Label("FuelIndicator", canvas, "Watch your fuel.", false).gameObject;
        script.freePlay = Label("FreePlay", canvas, "Now fly freely.", false).gameObject;
        script.endingPanel = Label("EndingPanel", canvas, "Tutorial complete!", false).gameObject;
        // Both bubbles are children of the ending panel at half scale. The first starts active and
        // the second hidden.
        script.dialogBox1 = Scaled(Label("DialogBox1", script.endingPanel, "Claim your 30 rubies").gameObject, 0.5f);
        script.dialogBox2 = Scaled(Label("DialogBox2", script.endingPanel, "30 rubies received", false).gameObject, 0.5f);
        script.dialogBox1.AddComponent<PopupSpeechBubble>();
        script.dialogBox2.AddComponent<PopupSpeechBubble>();
        script.rewardSound = Clip("Reward");

        // The practice rocks stand at z 230 and 390: the first hits, and "Steer left and right"
        // (trigger 2) comes early enough to dodge the second. Trigger 5 puts the lighthouse 267
        // ahead of the plane, so the drop hint (trigger 7) stops the plane over it.
        float[] triggerZ = { 100, 250, 300, 550, 700, 850, 1000, 1117, 1300, 1450, 1600, 1750 };
        // triggerZ holds twelve entries, one per loop index, so Trigger i stands at triggerZ[i].
        // For example, 267 ahead of trigger 5 at 850 is 1117, where trigger 7 stands.
        GameObject triggers = tutorial.tutorialTrigger = Host.NewPrefab("TutorialTriggers");
        for (int i = 0; i < 12; i++)
        {
            GameObject trigger = Obj("Trigger" + i, triggers.transform);
            trigger.layer = 2;
            // This sets the world position after parenting, so each trigger stands at its z
            // whatever the prefab's own placement.
            trigger.transform.position = new Vector3(0, 5, triggerZ[i]);
            // The triggers use the spawn zones' layer and the same 200×60×4 wall shape.
            Box(trigger, new Vector3(200, 60, 4), true);
            trigger.AddComponent<TutorialTriggerManager>();
        }
    }
}
