// The scenes, built out of the game's own classes and wired as the editor's scenes
// wire them: the main menu (scene 0) and the level (scenes 1 to 8, one layout).
// Missing art (clips, sprites, meshes) is a blank placeholder object.
using System.Collections.Generic;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.Utility;

/// <summary>
/// Builds the two scene layouts in code from the game's components; Register puts the Menu and
/// Level methods into SceneManager.scenes, so a scene's index picks which method fills it.
/// </summary>
public static class Scenes
{
    /// <summary>Lists the scenes in the build settings, once.</summary>
    public static void Register()
    {
        // Returns at once if any scene is already listed, so calling Register again adds nothing;
        // otherwise the list ends with nine entries: Menu at index 0 and Level at 1 to 8.
        if (SceneManager.scenes.Count > 0) return;
        SceneManager.scenes.Add(Menu);
        for (int i = 1; i <= 8; i++) SceneManager.scenes.Add(Level);
    }

    /// <summary>
    /// Parents the object before setting its position, so x and z are local to the parent and y is
    /// always 0; the active flag is applied last.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0, float z = 0)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, 0, z);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// A root object with a tag, which the scripts match with CompareTag; for example, HitCheck and
    /// vHealthItem react only to "Player".
    /// </summary>
    static GameObject Tagged(string name, string tag, float x, float z)
    {
        GameObject g = Make(name, null, true, x, z);
        g.tag = tag;
        return g;
    }

    /// <summary>
    /// Sets a radius and a trigger flag on a new collider of type T; it is used for capsule and box
    /// colliders alike, so a box here is sized only by its radius.
    /// </summary>
    static void Sphere<T>(GameObject g, float radius, bool trigger) where T : Collider, new()
    {
        T c = g.AddComponent<T>();
        c.radius = radius;
        c.isTrigger = trigger;
    }

    /// <summary>
    /// The shops read this Text back with GetComponent.
    /// </summary>
    static GameObject Label(string name, GameObject parent)
    {
        GameObject g = Make(name, parent);
        g.AddComponent<Text>();
        return g;
    }

    /// <summary>
    /// A named AudioClip with no sound data.
    /// </summary>
    static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    /// <summary>A menu item or panel that its EasyTween opens; closed at first.</summary>
    static GameObject Tween(string name, GameObject parent = null, float delay = -1)
    {
        GameObject g = Make(name, parent, false);
        g.AddComponent<EasyTween>();
        // Only a delay of 0 or more adds a PlayUIAnim; the default of -1 leaves panels such as
        // FadePanel without one, while Level1, with a delay of 0, still gets one.
        if (delay >= 0) g.AddComponent<PlayUIAnim>().delay = delay;
        return g;
    }

    static void Menu()
    {
        // Scene 0: MainMenuController is handed every panel it switches between, and every panel
        // except MainPanel starts inactive.
        GameObject menu = Make("MainMenu");
        menu.AddComponent<AudioSource>();
        MainMenuController mm = menu.AddComponent<MainMenuController>();
        mm.Button_Sound = Clip("ButtonSound");
        mm.MMPanel = Make("MainPanel");
        // The three main buttons get delays 0.1 s apart.
        mm.MMItems = new[] { Tween("PlayButton", mm.MMPanel, 0.1f), Tween("SettingsButton", mm.MMPanel, 0.2f), Tween("ExitButton", mm.MMPanel, 0.3f) };
        mm.LSPanel = Make("LevelSelectPanel", null, false);
        mm.allLevels = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            // Level buttons get delays of 0, 0.1 … 0.7 s by index, and all start with interactable
            // set to false.
            mm.allLevels[i] = Tween("Level" + (i + 1), mm.LSPanel, 0.1f * i);
            mm.allLevels[i].AddComponent<Button>().interactable = false;
        }
        // This is the same array object, not a copy, so a change made through allLevels shows in
        // LSItems.
        mm.LSItems = mm.allLevels;
        mm.FadePanel = Tween("FadePanel");
        mm.loading = Make("LoadingPanel", null, false);
        GameObject hints = Label("hints", mm.loading);
        hints.AddComponent<hintLoading>().hints = new[] { "Knock enemies out from behind.", "Swords hit harder than fists.", "Buy drinks to heal." };
        mm.SettingsPanel = Tween("SettingsPanel");
        // The quality buttons are children of SettingsPanel, so they are active in the hierarchy
        // only while that panel is.
        mm.lowQ = Make("LowButton", mm.SettingsPanel).AddComponent<Button>();
        mm.highQ = Make("HighButton", mm.SettingsPanel).AddComponent<Button>();
        mm.RateUsPanel = Tween("RateUsPanel");
        Make("Exit").AddComponent<exit>();
    }

    static void Level()
    {
        // Scenes 1 to 8. The UI is built first because the player's buttons, the HUD and the shop
        // labels hang under InGameUI, and they vanish with it when UIController ends the level.
        UIController ui = Make("UIController").AddComponent<UIController>();
        ui.InGameUI = Make("InGameUI", ui.gameObject);
        ui.cash_text_UI = Label("CashText", ui.InGameUI);
        ui.lockPick_Count_UI = Label("LockPickText", ui.InGameUI);
        ui.people_text_UI = Label("PeopleText", ui.InGameUI);
        ui.blockedAreaText = Make("BlockedAreaText", ui.gameObject, false);
        Label("Text", ui.blockedAreaText);
        ui.levelCompletePanel = Make("LevelCompletePanel", ui.gameObject, false);
        ui.levelFailedPanel = Make("LevelFailedPanel", ui.gameObject, false);

        // This object must keep the name GameManager, because each vHealthItem finds it by that
        // name in Start. levelEnemies is 2, matching the two Enemy calls below.
        GameManager gm = Make("GameManager").AddComponent<GameManager>();
        gm.uicontroller = ui;
        gm.levelEnemies = 2;
        gm.allKilledComplete = true;
        gm.rain = true;
        gm.player_Cam = Make("PlayerCamera");
        gm.player_Cam.AddComponent<Camera>();
        gm.slowmoCamera = Make("SlowMoCamera");
        gm.slowmoCamera.AddComponent<SmoothFollow>();
        Make("Camera", gm.slowmoCamera).AddComponent<Camera>().enabled = false;

        // The player, with its buttons on the in-game UI, its gun, sword and special-attack zone
        GameObject player = gm.player = Tagged("Player", "Player", 0, 0);
        player.AddComponent<vTopDownController>();
        player.AddComponent<Animator>().Play("Free Movement");
        player.AddComponent<AudioSource>();
        player.AddComponent<Rigidbody>();
        Sphere<CapsuleCollider>(player, 0.5f, false);
        PlayerScript ps = player.AddComponent<PlayerScript>();
        // The attack, special-attack, crouch and weapon-switch buttons are shown from the start;
        // the fire button and the three melee buttons start hidden.
        ps.Attack_Button = Make("AttackButton", ui.InGameUI);
        ps.SpecialAttack_Button = Make("SpecialAttackButton", ui.InGameUI);
        ps.CrouchButton = Make("CrouchButton", ui.InGameUI);
        ps.switchMelee = Make("SwitchMeleeButton", ui.InGameUI);
        ps.FireButton = Make("FireButton", ui.InGameUI, false);
        ps.MeleeButton1 = Make("MeleeButton1", ui.InGameUI, false);
        ps.MeleeButton2 = Make("MeleeButton2", ui.InGameUI, false);
        ps.MeleeButton3 = Make("MeleeButton3", ui.InGameUI, false);
        ps.GunMesh = Make("GunMesh", player, false);
        ps.swim_lineRenderer = Make("SwimLine", player, false);
        ps.meleeAttackAudios = new[] { Clip("SwordSwing") };

        // The sword starts hidden, 0.5 to the right of and 0.5 ahead of the player, and carries a
        // trigger that targets the Enemy and NPC tags.
        ps.MeleeWeaponMesh = Make("Sword", player, false, 0.5f, 0.5f);
        Sphere<BoxCollider>(ps.MeleeWeaponMesh, 0.5f, true);
        PlayerAttackCheck sword = ps.MeleeWeaponMesh.AddComponent<PlayerAttackCheck>();
        sword.hittingObject = PlayerAttackCheck.HittingObject.specialMelee;
        sword.ps = ps;
        sword.targetTags = new List<string> { "Enemy", "NPC" };

        // Centred 6 ahead with a radius of 6, the zone's trigger reaches from about the player's
        // own position to 12 units ahead.
        GameObject zone = Make("SpecialAttackZone", player, true, 0, 6);
        Sphere<BoxCollider>(zone, 6, true);
        ps.saz = zone.AddComponent<SpecialAttackZoneScript>();
        ps.saz.ps = ps;

        GameObject gun = Make("Gun", player);
        gun.AddComponent<AudioSource>();
        PlayerWeaponScript weapon = ps.player_weapon = gun.AddComponent<PlayerWeaponScript>();
        weapon.enemyTags = new List<string> { "Enemy", "NPC" };
        weapon.damage = 50;
        weapon.fireSound = Clip("Shot");
        weapon.muzzleFlash = Make("MuzzleFlash", gun, false);
        weapon.fireRaycastOrigin = Make("FireOrigin", gun, true, 0, 0.7f).transform;
        // Blade is taken out of the scene as a prefab; the components added next still land on it
        // and go with every copy, and each copy's NinjaBlades hurts an Enemy or NPC it touches and
        // then destroys that copy.
        weapon.bladeMesh = Engine.Prefab(Make("Blade"));
        weapon.bladeMesh.AddComponent<Rigidbody>();
        Sphere<BoxCollider>(weapon.bladeMesh, 0.2f, true);
        weapon.bladeMesh.AddComponent<NinjaBlades>();

        // The enemies: a melee one that targets the player from afar, a gunner on patrol
        GameObject blood = Engine.Prefab(Make("Blood"));
        // Enemy1 stops 1 unit from its target, within reach of the HitCheck on its forearm.
        EnemyAI melee = Enemy("Enemy1", -30, 20, 1, gm, blood);
        melee.autoTargetPlayer = true;
        // Each object array has one entry, with its condition and count in the matching one-entry
        // arrays: the reward goes with ThisEnemyKilled, LevelExit with AllEnemiesKilled, and
        // Barrier with NumberOfEnemiesDisableAfter and a count of 1.
        melee.instantiateObject = new[] { Engine.Prefab(Money("Reward", 50, 0, 0)) };
        melee.instantiateAfter = new[] { EnemyAI.EnableAfter.ThisEnemyKilled };
        melee.numberOfEnemies1 = new[] { 0 };
        // LevelExit starts inactive at z -20, behind Barrier at z -18, which starts active.
        melee.enableObject = new[] { Make("LevelExit", null, false, 0, -20) };
        melee.enableAfter = new[] { EnemyAI.EnableAfter.AllEnemiesKilled };
        melee.numberOfEnemies2 = new[] { 0 };
        melee.disableobject = new[] { Make("Barrier", null, true, 0, -18) };
        melee.disableAfter = new[] { EnemyAI.DisableAfter.NumberOfEnemiesDisableAfter };
        melee.numberOfEnemies4 = new[] { 1 };

        // The gunner stops 8 units off, and its WeaponManagerScript damages only a Player-tagged
        // collider that the muzzle's ray meets.
        EnemyAI gunner = Enemy("Enemy2", 6, 30, 8, gm, blood);
        WeaponManagerScript wms = gunner.gameObject.AddComponent<WeaponManagerScript>();
        wms.muzzle = Make("Muzzle", gunner.gameObject, true, 0, 0.3f).transform;
        wms.fireSound = Clip("EnemyShot");
        // The first of the three waypoints is the gunner's own start (6, 30); the others are (10,
        // 30) and (10, 34).
        gunner.gameObject.AddComponent<RunCirclesNavMesh>().waypoints = new[] { Make("Waypoint1", null, true, 6, 30).transform, Make("Waypoint2", null, true, 10, 30).transform, Make("Waypoint3", null, true, 10, 34).transform };
        melee.partners = new[] { gunner.gameObject };
        gunner.partners = new[] { melee.gameObject };

        GameObject npc = Tagged("NPC", "NPC", 3, -3);
        // HealthManager and Animator are added before NPCScript, whose Awake looks both up.
        npc.AddComponent<HealthManager>();
        npc.AddComponent<Animator>();
        Sphere<CapsuleCollider>(npc, 0.5f, false);
        npc.AddComponent<NPCScript>();

        // Money, and two shops that share the HUD, the buy button and its price
        Money("Money", 100, -3, -3);
        // The slider is added to the HUD object itself and handed to vHUDController, which writes
        // health into it.
        GameObject hud = Make("HUD", ui.InGameUI);
        hud.AddComponent<vHUDController>().healthSlider = hud.AddComponent<Slider>();
        // One buy button and one price label serve both shops: entering a shop shows the button
        // with that shop's cost, and leaving any shop hides the button and clears the text.
        GameObject buyButton = Make("BuyButton", ui.InGameUI, false);
        Text buyText = Label("BuyText", ui.InGameUI).GetComponent<Text>();
        // Being a local function, Shop captures the shared hud, buyButton and buyText; the shops
        // stand at z -6, 3 units apart in x, each with a 0.5 trigger.
        vHealthItem Shop(string name, float x, vHealthItem.ItemType type, float value, float cost)
        {
            GameObject g = Make(name, null, true, x, -6);
            g.AddComponent<AudioSource>();
            Sphere<BoxCollider>(g, 0.5f, true);
            vHealthItem item = g.AddComponent<vHealthItem>();
            item.Item_Type = type;
            item.value = value;
            item.item_cost = cost;
            item.hud = hud;
            item.buyButton = buyButton;
            item.buyText = buyText;
            return item;
        }
        vHealthItem drink = Shop("DrinkShop", 6, vHealthItem.ItemType.Drink_Item, 25, 20);
        // Both of the drink shop's events are wired only to log messages.
        drink.noOfBought = 2;
        drink.ThisBought.AddListener(() => Debug.Log("Drink bought"));
        drink.NoOfBought.AddListener(() => Debug.Log("Drinks objective met"));
        Shop("LockPickShop", 9, vHealthItem.ItemType.LockPick, 5, 10);

        GameObject crate = Tagged("Crate", "Crate", -6, -4);
        crate.AddComponent<Rigidbody>();
        Sphere<BoxCollider>(crate, 0.5f, false);
        Sphere<BoxCollider>(Tagged("Water", "Water", -14, 0), 3, false);
        Sphere<BoxCollider>(Tagged("MilitaryBase", "blockedArea", 14, -10), 2, false);
        GameObject car = Tagged("PlayerCar", "PlayerCar", 20, 0);
        car.AddComponent<Rigidbody>();
        Sphere<BoxCollider>(car, 1, false);

        // The road: tracks that run 100 m and come back round through the pool
        TrafficPool pool = Make("Road", null, true, 40, 0).AddComponent<TrafficPool>();
        // Three tracks are placed at local z 0, 33 and 66, each moving at 10; TrafficPool.Shoot
        // reuses the first inactive one in this list.
        for (int i = 0; i < 3; i++)
        {
            GameObject track = Make("Track" + (i + 1), pool.gameObject, true, 0, 33 * i);
            track.AddComponent<PooledTrack>().trackSpeed = 10;
            pool.pooledTracks.Add(track);
        }
    }

    /// <summary>
    /// A trigger pickup that holds amount; it is also used for Enemy1's reward, which Engine.Prefab
    /// then takes out of the scene.
    /// </summary>
    static GameObject Money(string name, float amount, float x, float z)
    {
        GameObject money = Make(name, null, true, x, z);
        money.AddComponent<MoneyScript>().amount = amount;
        money.AddComponent<AudioSource>();
        money.AddComponent<SpriteRenderer>();
        Sphere<BoxCollider>(money, 0.5f, true);
        return money;
    }

    /// <summary>
    /// Builds an Enemy-tagged character whose NavMeshAgent stops at reach units; its forearm's 0.3
    /// trigger has a HitCheck that points back at this EnemyAI, so a touch counts only while that
    /// EnemyAI is hitting.
    /// </summary>
    static EnemyAI Enemy(string name, float x, float z, float reach, GameManager gm, GameObject blood)
    {
        GameObject e = Tagged(name, "Enemy", x, z);
        e.AddComponent<HealthManager>();
        e.AddComponent<NavMeshAgent>().stoppingDistance = reach;
        e.AddComponent<AICharacterControl>();
        e.AddComponent<ThirdPersonCharacter>();
        Sphere<CapsuleCollider>(e, 0.5f, false);
        e.AddComponent<Rigidbody>();
        e.AddComponent<Animator>();
        e.AddComponent<AudioSource>();
        EnemyAI ai = e.AddComponent<EnemyAI>();
        ai.gameManager = gm;
        ai.bloodParticle = blood;
        ai.getHitAudio = new[] { Clip("GetHit") };
        ai.alertPartnersAfter = EnemyAI.AlertPartnersAfter.Both;
        ai.forearm = Make("Forearm", e, true, 0, 0.1f);
        Sphere<BoxCollider>(ai.forearm, 0.3f, true);
        ai.forearm.AddComponent<HitCheck>().enemy = ai;
        Make("radarSprite", e).AddComponent<SpriteRenderer>();
        return ai;
    }
}
