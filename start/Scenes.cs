// The host's part of the game: builds the scenes "Loading", "Menu", "office environment" and
// "Cinematics" in code with the game's own classes, wired the way the scene files would wire them.
using UnityEngine;

/// <summary>
/// Every builder follows one pattern: create named objects with Obj, Off, Text, Panel and Trigger,
/// add the game's components, then assign references field by field. A reference can only be
/// assigned once the object it points to has been built. Objects that are looked up by tag get that
/// tag when they are created.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The mission's explosion and smoke prefabs, for whatever throws or drops them.
    /// </summary>
    public static GameObject Explosion, Smoke;

    /// <summary>
    /// Maps each scene name to its builder. The names are the strings passed to
    /// Application.LoadLevel: HudScript loads Menu, and the load command can pass office
    /// environment.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("Loading", BuildLoading);
        Host.RegisterScene("Menu", BuildMenu);
        Host.RegisterScene("office environment", BuildGameplay);
        Host.RegisterScene("Cinematics", BuildCinematics);
    }

    /// <summary>
    /// The store's catalogue as the billing console would list it.
    /// </summary>
    static readonly string[] prices = { "$0.99", "$1.99", "$3.99", "$7.99", "$11.99", "$23.99", "$39.99" };

    /// <summary>
    /// Loads "Loading", which leads to the cinematic until it has played, then to the menu.
    /// </summary>
    public static void Start()
    {
        // Fills the fourteen SKUs by cycling the seven prices: i = 0 and i = 7 both get $0.99, and
        // i = 6 and i = 13 get $39.99. This runs before Loading is loaded, so the catalogue is in
        // place before any scene is built.
        for (int i = 0; i < 14; i++)
            GoogleIAB.products[Sku(i)] = prices[i % 7];
        // Chooses the scene after Loading once per start: Menu when SetCineMaticHasPlayed has
        // stored 1, and Cinematics for any other value.
        SwitchScreenScript.Target = PreferenceManager.getCineMaticHasPlayed() == 1 ? "Menu" : "Cinematics";
        Application.LoadLevel("Loading");
    }

    static string Sku(int i)
    {
        // One-based and padded to four digits: Sku(0) is psb0001 and Sku(13) is psb0014. BuildMenu
        // names its price rows with this same function, so the rows match the GoogleIAB.products
        // keys.
        return "psb" + (i + 1).ToString("0000");
    }

    /// <summary>
    /// The parent is set before the position, so x, y and z are local to the parent; with no parent
    /// they are world coordinates. A null tag leaves the tag unset.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, string tag = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        if (tag != null)
            go.tag = tag;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Built as by Obj but with no position arguments and then deactivated. GameObject.Find and the
    /// text command both skip it until something activates it.
    /// </summary>
    static GameObject Off(string name, GameObject parent = null, string tag = null)
    {
        GameObject go = Obj(name, parent, tag);
        go.SetActive(false);
        return go;
    }

    static TextMesh Text(string name, GameObject parent, string text = "")
    {
        // The mesh goes on a new child named name, placed at the parent's origin.
        TextMesh mesh = Obj(name, parent).AddComponent<TextMesh>();
        mesh.text = text;
        return mesh;
    }

    static AudioSource Audio(GameObject go)
    {
        // The clip is named after the object plus Sound, so calling Audio on Tank gives a clip
        // named TankSound.
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = new AudioClip(go.name + "Sound");
        return source;
    }

    /// <summary>
    /// A sliding panel: position 0 shows it, position 1 sends it away.
    /// </summary>
    static AnimateTweenUsingPositionArray Panel(string name, GameObject parent, bool shown = false)
    {
        // Index 0 is the parent's origin and index 1 is 1000 units up. The start position is
        // written straight to the transform, so no tween or onComplete runs while the scene is
        // built.
        GameObject go = Obj(name, parent);
        AnimateTweenUsingPositionArray panel = go.AddComponent<AnimateTweenUsingPositionArray>();
        panel.positions = new Vector3[] { Vector3.zero, new Vector3(0, 1000, 0) };
        go.transform.localPosition = panel.positions[shown ? 0 : 1];
        return panel;
    }

    static T Trigger<T>(GameObject go, bool isTrigger = true) where T : Collider
    {
        // Passing isTrigger = false gives a solid collider. Returning the typed collider lets
        // callers set radius or size in the same statement.
        T collider = go.AddComponent<T>();
        collider.isTrigger = isTrigger;
        return collider;
    }

    static void BuildLoading()
    {
        // The loading text is a child of the Loading object. InAppHandler and TapStreamManager are
        // created only by this builder among the four.
        SwitchScreenScript loading = Obj("Loading").AddComponent<SwitchScreenScript>();
        loading.loading = Text("LoadingText", loading.gameObject, "Loading");
        Obj("InAppHandler").AddComponent<InAppHandler>();
        Obj("TapStreamManager").AddComponent<TapStreamManager>();
    }

    static void BuildCinematics()
    {
        Cinematics cinematics = Obj("Cinematics").AddComponent<Cinematics>();
        cinematics.fadeoverlay = Obj("FadeOverlay").AddComponent<CameraFade>();
    }

    static void BuildMenu()
    {
        GameObject root = Obj("MainMenu");
        MainMenu menu = root.AddComponent<MainMenu>();
        menu.anim = root.AddComponent<Animator>();
        // The mode buttons start inactive; the other menu buttons are active children of MainMenu.
        menu.ModeObj = Off("ModeButtons", root);
        menu.fadeOverlay = Obj("FadeOverlay").AddComponent<CameraFade>();
        menu.door = Obj("Door");
        menu.StoreButton = Obj("StoreButton", root);
        menu.PlayButton = Obj("PlayButton", root);
        menu.LeaderBoardButton = Obj("LeaderBoardButton", root);
        menu.WeaponLockingItem = Obj("WeaponLockingItem", root);
        // These four panels start hidden 1000 units above the menu root, because Panel is called
        // without shown.
        menu.BackButton = Panel("BackButton", root);
        menu.LevelsMain = Panel("LevelsMain", root);
        menu.RateUs = Panel("RateUs", root);
        menu.LevelUp = Panel("LevelUp", root);
        menu.levelUpScreenVal = Text("LevelUpValue", menu.LevelUp.gameObject);
        menu.levelUpScreenReward = Text("LevelUpReward", menu.LevelUp.gameObject);
        // Connecting is made with Off and its mesh is added afterwards, so unlike the other texts
        // it starts inactive and the text command leaves it out.
        menu.connectingScreenTxt = Off("Connecting", root).AddComponent<TextMesh>();
        menu.coinCurrency = Text("Coins", root);
        menu.cashCurrency = Text("Cash", root);
        menu.levelNumber = Text("XPLevel", root);
        menu.levelBar = Obj("XPBar", root).transform;
        menu.energyRefillSound = Audio(Obj("EnergyRefillSound", root));
        menu.energyConsumedSound = Audio(Obj("EnergyConsumedSound", root));
        menu.levelUpSound = Audio(Obj("LevelUpSound", root));

        menu.Energy = Panel("Energy", root);
        // The refill prompt is the only menu text with fixed content; the energy time, the
        // currencies and the XP level start empty.
        menu.energyFillText = Text("EnergyFillText", menu.Energy.gameObject, "REFILL YOUR ENERGY FOR 10 COINS");
        menu.energyTime = Text("EnergyTime", menu.Energy.gameObject);
        menu.energyFillButton = Obj("EnergyFillButton", menu.Energy.gameObject);
        menu.mEnergyBar = Obj("EnergyBar", root).AddComponent<EnergyBar>();
        // EnergyBar scales this Bar child along x by energy over MaxEnergy, so 7 points give an x
        // scale of 0.7 and 0 points collapse it.
        menu.mEnergyBar.bar = Obj("Bar", menu.mEnergyBar.gameObject).transform;

        // The menu player: one model per store item, and the store and door spots.
        GameObject player = Obj("MenuPlayer");
        Controller3DExample1 model = player.AddComponent<Controller3DExample1>();
        // One model for each of the four store items, all built inactive. refreshWeapon later
        // shows only weapons[n - 1] for equipped item n, so none shows while getItemEquipped
        // returns 0.
        model.weapons = new GameObject[4];
        for (int i = 0; i < 4; i++)
            model.weapons[i] = Off("Weapon" + (i + 1), player);
        // togglePosition steps through these two spots, so each call swaps the menu player between
        // the origin and 5 units forward.
        model.spots = new Vector3[] { Vector3.zero, new Vector3(0, 0, 5) };
        Obj("DoorWalker", player).AddComponent<EnterExitDoor>();
        menu.player = player;
        menu.playerAnim = player.AddComponent<Animator>();

        // Level buttons "1".."5" for escape and for riot.
        GameObject levelButtons = Obj("LevelButtons");
        menu.levels = levelButtons.AddComponent<LevelButtonsInitializer>();
        // Ten controllers in one array: indices 0 to 4 are escape levels 1 to 5, and indices 5 to
        // 9 are riot levels 1 to 5.
        menu.levels.levels = new LevelButtonController[10];
        menu.LevelScreen = Panel("EscapeLevels", levelButtons);
        menu.RiotLevelScreen = Panel("RiotLevels", levelButtons);
        for (int i = 0; i < 10; i++)
        {
            // i % 5 + 1 gives both the level number and the button's name, so i = 7 makes a riot
            // button named 3 under RiotLevels. The two screens therefore share the names 1 to 5.
            GameObject button = Obj((i % 5 + 1).ToString(), i < 5 ? menu.LevelScreen.gameObject : menu.RiotLevelScreen.gameObject);
            LevelButtonController level = button.AddComponent<LevelButtonController>();
            level.level = i % 5 + 1;
            level.isEscapeLevel = i < 5;
            level.activeState = Obj("Active", button);
            level.lockedState = Obj("Locked", button);
            level.missionNoTxt = Text("MissionNo", button, level.level.ToString());
            level.menu = menu;
            menu.levels.levels[i] = level;
        }

        // The weapon store and its items: cash and gold, each mode gate.
        GameObject store = Obj("Store");
        NewStoreScript storeScript = store.AddComponent<NewStoreScript>();
        menu.StorePrefab = store;
        menu.StoreScreen = store;
        GameObject scroll = Obj("ScrollArea", store);
        scroll.AddComponent<tk2dUIScrollableArea>();
        // These are parallel arrays read at one index: item i + 1 takes names[i], costs[i],
        // isCash[i], gates[i] and minimum[i]. Item3, for example, is Pepper Spray at a cost of 50,
        // not cash, gated on RIOT with a minimum of 2. Each array needs four entries to match the
        // loop.
        string[] names = { "Taser", "Baton", "Pepper Spray", "Stun Gun" };
        int[] costs = { 0, 5000, 50, 200 };
        bool[] isCash = { true, true, false, false };
        StoreItemSctipt.GAME_MODE[] gates = { StoreItemSctipt.GAME_MODE.ESCAPE, StoreItemSctipt.GAME_MODE.ESCAPE, StoreItemSctipt.GAME_MODE.RIOT, StoreItemSctipt.GAME_MODE.PlayerLevel };
        int[] minimum = { 1, 2, 2, 3 };
        storeScript.items = new StoreItemSctipt[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject go = Obj("Item" + (i + 1), scroll);
            StoreItemSctipt item = go.AddComponent<StoreItemSctipt>();
            item.itemNumber = i + 1;
            item.itemName = names[i];
            item.itemCost = costs[i];
            item.isCash = isCash[i];
            item.SelectedGameMode = gates[i];
            item.minimumLeveltoUnlocked = minimum[i];
            // Hit power rises by 10 per item, from 10 for Item1 to 40 for Item4.
            item.HitPower = 10 * (i + 1);
            item.HitPowerText = Text("HitPower", go);
            item.itemCostText = Text("Cost", go);
            item.Unlockmsg = Text("UnlockMessage", go);
            // The unlock dialog is the only item part given a position, 1000 units to the left of
            // the item.
            item.unlockDialog = Obj("UnlockDialog", go, null, -1000);
            item.EquipButton = Obj("Equip", go);
            item.EquippedButton = Obj("Equipped", go);
            item.UnlockButton = Obj("Unlock", go);
            item.Lock = Obj("Lock", go);
            item.cashIcon = Obj("CashIcon", go);
            item.GoldIcon = Obj("GoldIcon", go);
            item.player = model;
            item.store = storeScript;
            item.menu = menu;
            storeScript.items[i] = item;
        }

        // The in-app panel opened from the store and the energy refill.
        GameObject inApp = Off("InAppPanel");
        InAppScreenHandler inAppHandler = inApp.AddComponent<InAppScreenHandler>();
        inAppHandler.coinCurrency = Text("Coins", inApp);
        inAppHandler.cashCurrency = Text("Cash", inApp);
        inAppHandler.CoinsPanel = Obj("CoinsOffers", inApp);
        inAppHandler.CashPanel = Obj("CashOffers", inApp);
        storeScript.inAppPanel = inAppHandler;

        // The IAP screen with its coins and cash pages and the local prices.
        menu.IAPScreen = Panel("IAPScreen", null);
        IAPScreenManager iap = menu.IAPScreen.gameObject.AddComponent<IAPScreenManager>();
        iap.IAPScreen = menu.IAPScreen;
        iap.MenuScript = menu;
        iap.CoinsPanel = Panel("CoinsPanel", iap.gameObject);
        iap.CashPanel = Panel("CashPanel", iap.gameObject);
        // The two page buttons are the only panels here that start shown; the coins and cash pages
        // start hidden.
        iap.CoinsButton = Panel("CoinsButton", iap.gameObject, true);
        iap.CashButton = Panel("CashButton", iap.gameObject, true);
        iap.backBtn = Obj("IAPBack", iap.gameObject);
        Trigger<BoxCollider>(Obj("Collider", iap.backBtn), false).enabled = false;
        iap.inAppPrices = new IAPScreenManager.InappProduct[14];
        // Price rows follow the SKU order: Sku(0) to Sku(6) go on the coins page and Sku(7) to
        // Sku(13) on the cash page. Each row is named Price_ plus its SKU and shows - when built.
        for (int i = 0; i < 14; i++)
        {
            IAPScreenManager.InappProduct product = new IAPScreenManager.InappProduct();
            product.productId = Sku(i);
            product.priceText = Text("Price_" + product.productId, i < 7 ? iap.CoinsPanel.gameObject : iap.CashPanel.gameObject, "-").gameObject;
            iap.inAppPrices[i] = product;
        }

        Obj("UpsightManager", null, "UpsightManager").AddComponent<UpsightAdmanager>();

        // A weapon model that spins by drag and idles.
        GameObject showcase = Obj("WeaponShowcase", null, null, 0, 0, 10);
        // The showcase at z = 10 and the menu camera at z = -10 are 20 units apart along z. The
        // showcase's box collider is solid, and its rigidbody is handed to the drag script.
        TouchDragRotate drag = showcase.AddComponent<TouchDragRotate>();
        drag.cam = Obj("MenuCamera", null, "MainCamera", 0, 0, -10).AddComponent<Camera>();
        drag.collider = Trigger<BoxCollider>(showcase, false);
        drag.targetRigidBody = showcase.AddComponent<Rigidbody>();
    }

    static GameObject Enemy(string name, AIController.animationType type)
    {
        // Every enemy gets the same parts and differs only by name and attack type. The returned
        // object is what the spawn manager receives as a prefab.
        GameObject enemy = Host.Template(name);
        enemy.tag = Constants.TANK3D_TAG_ENEMY;
        Animator anim = enemy.AddComponent<Animator>();
        Audio(enemy);
        NavMeshAgent agent = enemy.AddComponent<NavMeshAgent>();
        agent.stoppingDistance = 1f;
        enemy.AddComponent<CapsuleCollider>();
        HealthController health = enemy.AddComponent<HealthController>();
        health.characterType = HealthController.ObjectType.ENEMY;
        // Only enemies are built with canGiveBonus set, together with hit, voice and death clips.
        health.canGiveBonus = true;
        health.hitSound = new AudioClip("EnemyHit");
        health.hitVoice = new AudioClip("EnemyVoice");
        health.DeathSound = new AudioClip("EnemyDeath");
        AIController ai = enemy.AddComponent<AIController>();
        ai.Anim = anim;
        ai.type = type;
        // Enemies target the Player tag, which is the player inside the rig, not the rig tagged
        // PlayerPosition.
        ai.PrimaryTarget_Tag = Constants.TANK3D_TAG_PLAYER;
        enemy.AddComponent<EnemyController>();
        // The weapon trigger sits 1 up and 0.8 ahead with a radius of 0.6, so it reaches 1.4 units
        // in front of the enemy. Weapon hurts only objects tagged Player that enter it.
        GameObject weapon = Obj("Weapon", enemy, null, 0, 1, 0.8f);
        Trigger<SphereCollider>(weapon).radius = 0.6f;
        // The receiver holds this child's Weapon, so disableWeaponObject deactivates the weapon
        // child and leaves the enemy active.
        enemy.AddComponent<AttackAnimationEventReciever>().weapon = weapon.AddComponent<Weapon>();
        // The blood pool starts inactive under the enemy; spillBlood moves it to the enemy's
        // position and shows it.
        enemy.AddComponent<bloodSpillScript>().blood = Off("Blood", enemy);
        return enemy;
    }

    static GameObject BonusTemplate(string name, Bonus.BonusType type)
    {
        GameObject go = Host.Template(name);
        // Only the type is set, so value stays 0 on every bonus template.
        go.AddComponent<Bonus>().type = type;
        return go;
    }

    static GameObject Effect(string name, float timeOut)
    {
        GameObject go = Host.Template(name);
        // explosionScript and ExplosionScript are separate classes that differ only by case; these
        // effects use the lower-case one with its timeOut.
        go.AddComponent<explosionScript>().timeOut = timeOut;
        return go;
    }

    static void BuildGameplay()
    {
        // The door explosion is built first because the main explosion's ExplosionScript is given
        // a reference to it.
        GameObject doorExplosion = Effect("DoorExplosion", 1f);
        // The explosion template also goes into the static Explosion field, as the smoke does into
        // Smoke. Its capsule is solid, with a radius of 3.
        GameObject explosion = Explosion = Host.Template("Explosion");
        Audio(explosion);
        Trigger<CapsuleCollider>(explosion, false).radius = 3f;
        ExplosionScript explosionScript = explosion.AddComponent<ExplosionScript>();
        explosionScript.DoorExplosion = doorExplosion;
        explosionScript.ExplosionSound = new AudioClip("Explosion");
        GameObject smoke = Smoke = Host.Template("Smoke");
        smoke.AddComponent<ParticleEmitter>();
        smoke.AddComponent<ParticleAnimator>();
        smoke.AddComponent<SmokeScript>();

        // HUD and the managers.
        GameObject hudObject = Obj("HUD");
        HudScript hud = hudObject.AddComponent<HudScript>();
        hud.missionDetailText = Text("MissionText", hudObject);
        hud.healthBar = Obj("HealthBar", hudObject).transform;
        hud.levelCompletePanel = Off("LevelComplete", hudObject);
        hud.levelFailedPanel = Off("LevelFailed", hudObject);

        // Tagged with Constants.Kill_BONUS_MANAGER, which is the same string as its name. The
        // three drop templates differ only in BonusType, and the kill counter starts at 0.
        GameObject killObject = Obj("KillBonusManager", null, Constants.Kill_BONUS_MANAGER);
        KillBonusManager kills = killObject.AddComponent<KillBonusManager>();
        kills.hud = hud;
        kills.cashBonus = BonusTemplate("CashBonus", Bonus.BonusType.CASH);
        kills.healthBonus = BonusTemplate("HealthBonus", Bonus.BonusType.HEALTH);
        kills.TimeBonus = BonusTemplate("TimeBonus", Bonus.BonusType.TIME);
        kills.killedbar = Text("Killed", hudObject, "0");

        // The player rig.
        GameObject rig = Obj("PlayerPosition", null, Constants.TAG_PLAYER_POSITION);
        // The rig is tagged PlayerPosition and the player inside it is tagged Player, so tag
        // lookups for the two reach different objects. Moving the rig moves the player with it.
        GameObject player = Obj("Player", rig, Constants.TANK3D_TAG_PLAYER);
        HealthController health = player.AddComponent<HealthController>();
        health.characterType = HealthController.ObjectType.PLAYER;
        health.hitSound = new AudioClip("PlayerHit");
        health.DeathSound = new AudioClip("PlayerDeath");
        player.AddComponent<NavMeshAgent>().enabled = false;
        player.AddComponent<Animator>();
        player.AddComponent<Controller3DExample>();
        Audio(player);
        Trigger<CapsuleCollider>(player);
        PlayerEscape escape = player.AddComponent<PlayerEscape>();
        // The pickup icons hang under the HUD and start inactive. The gas cylinder text is created
        // through Text and hidden right afterwards, because Text has no inactive option.
        escape.keyicon = Off("KeyIcon", hudObject);
        escape.Gernadeicon = Off("GrenadeIcon", hudObject);
        escape.GasCylinderIcon = Off("GasCylinderIcon", hudObject);
        escape.gasCylinderText = Text("GasCylinderText", hudObject, "Roll the gas cylinder to the blocked door");
        escape.gasCylinderText.gameObject.SetActive(false);
        escape.CollectSound = new AudioClip("Collect");
        escape.alarmSound = new AudioClip("Alarm");
        escape.ComputerOffSound = new AudioClip("ComputerOff");
        // HolyEffect uses the same timed-effect builder as the door explosion, with a one-second
        // timeOut.
        escape.HolyEffect = Effect("HolyEffect", 1f);

        GameObject wife = Obj("Wife", null, "Wife", 1.5f, 0, -1);
        Civilian civilian = wife.AddComponent<Civilian>();
        // Disabled at the start, so Civilian.Update does not move her yet; reachSafeArea enables
        // the agent itself before heading for the safe area.
        wife.AddComponent<NavMeshAgent>().enabled = false;
        wife.AddComponent<CapsuleCollider>();
        // Civilian.Update follows this player on a moving-partner level, and reachSafeArea reports
        // lvlComplete(true) to this hud.
        civilian.player = player;
        civilian.hud = hud;
        escape.wife = civilian;

        // The level's places, kept away from the start until SetPositions moves them.
        EnemySpawnManager spawn = Obj("EnemySpawnManager").AddComponent<EnemySpawnManager>();
        hud.spawnManager = spawn;
        spawn.HUDscript = hud;
        spawn.wife = wife;
        // Two escape templates and one riot template, one for each attack type: punch, stick and
        // random.
        spawn.enemyPrefabs = new GameObject[] { Enemy("Guard", AIController.animationType.punch), Enemy("GuardWithStick", AIController.animationType.stick) };
        spawn.enemyPrefabs_RiotMode = new GameObject[] { Enemy("Rioter", AIController.animationType.random) };
        // Each place sits 10 units further along x, from 100 for the escape checkpoint to 170 for
        // the second camera, so none overlaps the player before it is moved.
        spawn.escapeCheckPoint = Obj("EscapeCheckPoint", null, Constants.TANK3D_TAG_ESCAPE_CHECKPOINT, 100, 0, 0);
        Trigger<BoxCollider>(spawn.escapeCheckPoint);
        spawn.safeArea = Obj("SafeArea", null, null, 110, 0, 0);
        spawn.guidingArrow = Obj("GuidingArrow", rig);
        spawn.inital_checkPoint = Obj("InitialCheckPoint", null, "initialCheckPoint", 120, 0, 0);
        Trigger<BoxCollider>(spawn.inital_checkPoint);
        spawn.LockedDoor = Obj("LockedDoor", null, "LockedDoor", 130, 0, 0);
        // The checkpoints are triggers, while the locked and blocked doors are solid.
        Trigger<BoxCollider>(spawn.LockedDoor, false);
        spawn.BlockedDoor = Obj("BlockedDoor", null, "BlockedDoor", 140, 0, 0);
        Trigger<BoxCollider>(spawn.BlockedDoor, false);
        // The grenade, key and gas cylinder are children of the initial checkpoint, so they move
        // with it.
        spawn.Grenade = Obj("Grenade", spawn.inital_checkPoint);
        spawn.Key = Obj("Key", spawn.inital_checkPoint);
        spawn.GasCylinder = Obj("GasCylinder", spawn.inital_checkPoint);
        spawn.ComputerRoom = Off("ComputerRoom", null, "ComputerRoom");
        // Off takes no coordinates, so the room is placed afterwards; with no parent, the world
        // position set here equals the local one.
        spawn.ComputerRoom.transform.position = new Vector3(150, 0, 0);
        Trigger<BoxCollider>(spawn.ComputerRoom);
        // A child of the inactive room, so it stays hidden until the room is activated.
        escape.ComputerLight = Obj("ComputerLight", spawn.ComputerRoom);
        GameObject cctv = Obj("CCTVCameras", null, "cctvcameras");
        spawn.CCTvCamera = new GameObject[2];
        // Two inactive cameras at x = 160 and 170, each with a Light child tagged CCTVLight that
        // has a 2 by 2 by 2 trigger box.
        for (int i = 0; i < 2; i++)
        {
            spawn.CCTvCamera[i] = Off("CCTV" + (i + 1), cctv);
            spawn.CCTvCamera[i].transform.position = new Vector3(160 + 10 * i, 0, 0);
            Trigger<BoxCollider>(Obj("Light", spawn.CCTvCamera[i], "CCTVLight")).size = new Vector3(2, 2, 2);
        }

        GameObject unlock = Obj("UnlockButton", hudObject);
        DoorUnlocking door = unlock.AddComponent<DoorUnlocking>();
        Audio(unlock);
        door.player = player;
        door.PlayerPartner = wife;
        door.DoorOpened = new AudioClip("DoorOpened");
        door.DoorUnlockedText = Text("DoorUnlockedText", hudObject, "DOOR UNLOCKED");
        // The door-unlocked text sits under the HUD and starts hidden; the unlock button carries
        // its own audio source.
        door.DoorUnlockedText.gameObject.SetActive(false);

        // The camera holder and the camera that looks and fires.
        GameObject holder = Obj("CameraHolder", null, "cameraholder", 0, 2, -4);
        // The holder sits 2 up and 4 behind the origin; the camera shares its place, and the zoom
        // point is 2 ahead of it.
        CameraEffects effects = holder.AddComponent<CameraEffects>();
        holder.AddComponent<CameraRotation>();
        GameObject cam = Obj("MainCamera", holder, "MainCamera");
        cam.AddComponent<Camera>();
        effects.myCamera = cam;
        effects.zoomPoint = Obj("ZoomPoint", holder, null, 0, 0, 2);
        effects.zoomSprite = Obj("ZoomSprite", hudObject);
        GameObject bullet = Host.Template("Bullet");
        // DestroyBullet is added before Bullet, so Bullet.OnEnable finds it with GetComponent even
        // if OnEnable runs as soon as Bullet is added.
        bullet.AddComponent<DestroyBullet>();
        cam.AddComponent<SimpleSmoothMouseLook>().bulletPrefab = bullet.AddComponent<Bullet>();

        // The tank with its six wheels, keyboard and two joysticks.
        GameObject tank = Obj("Tank", null, "PlayerTank", 0, 0, -20);
        tank.AddComponent<Rigidbody>();
        Audio(tank);
        ShipController ship = tank.AddComponent<ShipController>();
        ship.toFollow = Obj("Turret", tank, null, 0, 1, 0);
        // The tank starts 20 units behind the origin; each of its six wheel colliders sits at the
        // tank's origin, three per side.
        ship.leftFront = Obj("LeftFront", tank).AddComponent<WheelCollider>();
        ship.leftMiddle = Obj("LeftMiddle", tank).AddComponent<WheelCollider>();
        ship.leftBack = Obj("LeftBack", tank).AddComponent<WheelCollider>();
        ship.rightFront = Obj("RightFront", tank).AddComponent<WheelCollider>();
        ship.rightMiddle = Obj("RightMiddle", tank).AddComponent<WheelCollider>();
        ship.rightBack = Obj("RightBack", tank).AddComponent<WheelCollider>();
        // The joysticks idle the tank whenever they are untouched, so they update before the keys.
        DoubleJoyStickController sticks = tank.AddComponent<DoubleJoyStickController>();
        sticks.Tank = ship;
        sticks.TankControlJoyStick = Obj("TankJoystick", hudObject).AddComponent<UMJDemo_Joystick>();
        // Screen coordinates start at the lower left, so the tank stick is centred 150 pixels in
        // from that corner. The turret stick is centred 150 in from the lower right, using
        // Screen.width as it is when the scene is built.
        sticks.TankControlJoyStick.screenCenter = new Vector2(150, 150);
        sticks.TurretControlJoyStick = Obj("TurretJoystick", hudObject).AddComponent<UMJDemo_Joystick>();
        sticks.TurretControlJoyStick.screenCenter = new Vector2(Screen.width - 150, 150);
        tank.AddComponent<KeyBoardController>().Tank = ship;

        // Props.
        Obj("HangingLamp", null, null, 0, 4, 5).AddComponent<TiltObject>();
    }
}
