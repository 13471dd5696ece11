/*
 * Builds the game's startup content in code. Load resets the engine loop, registers the build's
 * level names and the level builder, creates the shared Prefabs holder, and then assembles the
 * menu scene. The prefabs field is the parent of every prefab made here and in MissionScene, so it
 * must be set before any builder runs. BuildMenuScene wires the managers, every menu screen and
 * the mission rig under one inactive MenuDirector root. It hides every screen except the opening,
 * the status bar, the coin store and the modal, and only then activates the root. PointAtServer is
 * independent of the rest and redirects the game's fixed hosts to one base URL.
 */
using System.Collections.Generic;
using UnityEngine;
using static SceneBuilder;

/// <summary>
/// The game's scenes and prefabs as Unity's scene and prefab files would hold them: the menu scene
/// (kept across levels), the sceneCommonRoot prefab instantiated for each mission, and the blank
/// levels the missions load.
/// </summary>
public static class GameScene {

	/// <summary>
	/// The build's scene list; the extra zones bundle adds the zone 2 and 3 levels.
	/// </summary>
	public static readonly string[] BuildLevels = { "MainMenu", "EmptyLevel", "Scene_01_Zombie", "BootcampScene", "MEP_DesertZombie", "TestScene" };

	/// <summary>
	/// Parent of every prefab object built by GameScene and MissionScene; it stays null until Load
	/// creates it, so no builder may run before Load.
	/// </summary>
	internal static Transform prefabs;

	/// <summary>
	/// The setting that points the game's server and content server endpoints at this machine.
	/// </summary>
	public static void PointAtServer(string baseUrl) {
		// The plain and secure game host and the content host all map to the same baseUrl; a
		// second call overwrites the earlier mapping for each of the three.
		foreach (string host in new[] { "http://game.example", "https://game.example", "https://content.example" }) {
			WWW.hostMap[host] = baseUrl;
		}
	}

	/// <summary>
	/// Loads the menu scene, as the engine does when the game starts.
	/// </summary>
	public static void Load() {
		// The engine loop is reset before the level list, the level builder and the prefab holder
		// are set, and those come before the menu scene, whose builders read them.
		EngineLoop.Reset();
		Application.levelNames = new List<string>(BuildLevels);
		// Loading a level by name hands that name to MissionScene.BuildLevel, which builds nothing
		// for EmptyLevel.
		Application.levelBuilder = MissionScene.BuildLevel;
		// Must come before BuildMenuScene, because GunPrefab, the button prefabs and
		// OpeningScenery all parent their objects to prefabs.
		prefabs = EngineLoop.CreatePrefab("Prefabs").transform;
		BuildMenuScene();
	}

	// --- game data: the guns ---------------------------------------------------------------

	// Every gun has a gold price (Gun.CalcUpgradePrices prices its upgrades from it); the zone 1
	// guns can also be paid in cash.
	static Gun[] BuildGuns() {
		// Price takes gold first and cash second, and only guns whose zones include zone 1 have a
		// non-zero cash price. For example, the K98 costs 20 gold or 500 cash in zone 1, while the
		// Tactical, valid only in zone 2, costs 60 gold and 0 cash.
		return new Gun[] {
			GunPrefab<K98Sniper>("k98Sniper", "K98", WeaponType.Sniper, new[] { 1 }, new Price(20, 500), new GunAttributes(20f, 0.5f, 6f, 2.4f, 1.5f, 5, 0f, 60f, 30f)),
			GunPrefab<BrowningSniper>("BrowningSniper", "Browning", WeaponType.Sniper, new[] { 1 }, new Price(35, 4000), new GunAttributes(24f, 0.55f, 7f, 2.3f, 1.4f, 5, 10f, 58f, 28f)),
			GunPrefab<RangerSniper>("RangerSniper", "Ranger", WeaponType.Sniper, new[] { 1, 2 }, new Price(40, 9000), new GunAttributes(30f, 0.6f, 8f, 2.2f, 1.3f, 6, 20f, 55f, 26f)),
			GunPrefab<TacticalSniper>("TacticalSniper", "Tactical", WeaponType.Sniper, new[] { 2 }, new Price(60, 0), new GunAttributes(36f, 0.65f, 9f, 2.1f, 1.2f, 6, 30f, 52f, 24f)),
			GunPrefab<EliminatorSniper>("Eliminator", "Eliminator", WeaponType.Sniper, new[] { 2, 3 }, new Price(90, 0), new GunAttributes(44f, 0.7f, 10f, 2f, 1.1f, 7, 40f, 50f, 22f)),
			GunPrefab<SpecialOpsSniper>("SpecialOpsSniper", "Special Ops", WeaponType.Sniper, new[] { 3 }, new Price(150, 0), new GunAttributes(55f, 0.8f, 12f, 1.8f, 1f, 8, 60f, 45f, 20f)),
			GunPrefab<Punisher>("Punisher", "Punisher", WeaponType.Handgun, new[] { 1, 2 }, new Price(25, 1500), new GunAttributes(12f, 0.4f, 2f, 1.5f, 0.5f, 8, 0f, 40f, 15f)),
			GunPrefab<Equalizer>("Equalizer", "Equalizer", WeaponType.Handgun, new[] { 2, 3 }, new Price(50, 0), new GunAttributes(18f, 0.45f, 2.5f, 1.4f, 0.45f, 10, 10f, 38f, 14f)),
			GunPrefab<Retribution>("Retribution", "Retribution", WeaponType.Shotgun, new[] { 1, 2 }, new Price(30, 3000), new GunAttributes(25f, 0.3f, 2f, 2.5f, 1f, 6, 0f, 70f, 40f)),
			GunPrefab<Intimidator>("Intimidator", "Intimidator", WeaponType.Shotgun, new[] { 2, 3 }, new Price(80, 0), new GunAttributes(32f, 0.35f, 2.5f, 2.3f, 0.9f, 8, 10f, 68f, 38f)),
		};
	}

	/// <summary>
	/// Makes one gun prefab under prefabs: the gun object with a T component holding its id, name,
	/// type, zones, price and base attributes, plus a shop display object and a bullet object. Both
	/// of those are separate prefab objects rather than children of the gun, and each has a mesh
	/// renderer.
	/// </summary>
	static Gun GunPrefab<T>(string id, string name, WeaponType type, int[] zones, Price price, GunAttributes attrs) where T : Gun {
		GameObject go = Obj(id, prefabs);
		// The Gun layer is the only one the weapon camera in MissionScene.SceneCommonRoot culls
		// in, so only that camera draws the gun.
		go.layer = LayerMask.NameToLayer("Gun");
		T gun = Add<T>(go);
		gun.weaponID = id;
		gun.weaponName = name;
		gun.weaponType = type;
		gun.validZones = zones;
		gun.price = price;
		gun.baseAttributes = attrs;
		// SwapWeapons.SelectWeapon clones this display object into its display spot and copies its
		// local position and rotation.
		gun.shopDisplayPrefab = Obj(id + "Display", prefabs);
		Model<MeshRenderer>(gun.shopDisplayPrefab);
		Model<MeshRenderer>(go);
		GameObject bullet = Obj("bullet", prefabs);
		Model<MeshRenderer>(bullet);
		// The field is looked up by name on the concrete type T, so each gun class's own public
		// bulletPrefab receives a new bullet object. GetField returns null when T has no such
		// public field, and SetValue on that null would throw.
		typeof(T).GetField("bulletPrefab").SetValue(gun, bullet);
		return gun;
	}

	// --- prefabs ----------------------------------------------------------------------------

	// The currency icons are art; here each says its currency.
	static GameObject BuyButtonSingle() {
		GameObject go = Obj("BuyButtonSingle", prefabs);
		BuyButtonSingle b = Add<BuyButtonSingle>(go);
		Label(b.gold.transform, "label", "Gold");
		Label(b.cash.transform, "label", "Cash");
		// The button root comes first, followed by the heading, the cost and the two currency
		// objects that belong with it.
		Under(b.buttonRoot.gameObject, b.heading, b.cost, b.gold, b.cash);
		return go;
	}

	/// <summary>
	/// One heading and cost per currency, each pair grouped under its own root.
	/// </summary>
	static GameObject BuyButtonDouble() {
		GameObject go = Obj("BuyButtonDouble", prefabs);
		BuyButtonDouble b = Add<BuyButtonDouble>(go);
		Under(b.goldRoot, b.goldHeading, b.goldCost);
		Under(b.cashRoot, b.cashHeading, b.cashCost);
		return go;
	}

	/// <summary>
	/// Like the other prefab builders here, it parents the object to prefabs rather than to a
	/// screen; MissionSelect receives it as missionButtonPrefab.
	/// </summary>
	static MissionButton MissionButtonPrefab() {
		return Child<MissionButton>(prefabs, "MissionButton");
	}

	// The owned mark is art; here it says so.
	static WeaponButton WeaponButtonPrefab() {
		WeaponButton b = Child<WeaponButton>(prefabs, "WeaponButton");
		Label(b.ownedGO.transform, "label", "Owned");
		return b;
	}

	static UpgradeCategoryButton CategoryButtonPrefab() {
		return Child<UpgradeCategoryButton>(prefabs, "UpgradeCategoryButton");
	}

	// --- the menu scene ---------------------------------------------------------------------

	static void BuildMenuScene() {
		// The whole menu is built under an inactive root, so no component on it is activated until
		// every field has been wired at the end.
		GameObject root = Obj("MenuDirector");
		root.SetActive(false);
		Transform r = root.transform;

		GameObject light = Obj("Light", r);
		light.tag = "Light";
		light.AddComponent<Light>();

		GameObject managers = Obj("Managers", r);
		Add<GameStateManager>(managers);
		// The full gun list is given to the weapons manager here, before any screen or the mission
		// rig that reads guns is built.
		Add<WeaponsManager>(managers).guns = BuildGuns();
		ExperienceManager em = Add<ExperienceManager>(managers);
		Under(em.expLabRoot, em.expLabel);
		Add<MissionManager>(managers);

		MenuDirector md = root.AddComponent<MenuDirector>();
		md.menusRoot = Obj("Menus", r);
		Transform menus = md.menusRoot.transform;
		Add<UICamera>(Obj("UICamera", menus)).gameObject.AddComponent<Camera>();
		// The camera of the menus' 3D models goes with them: hidden during a mission.
		Obj("MenuCamera", menus, 0f, 1.7f, 0f).AddComponent<Camera>();

		// The opening scenery and, further down, the tutorial sit directly under the root, outside
		// menusRoot.
		md.openingSceneRoot = OpeningScenery(r);
		md.openingRoot = Obj("Opening", menus);
		md.playButton = Obj("playButton", md.openingRoot.transform);
		Label(md.playButton.transform, "label", "Play");
		md.optionsButton = Obj("optionsButton", md.openingRoot.transform);
		Label(md.optionsButton.transform, "label", "Options");

		md.optionsRoot = Obj("Options", menus);
		Add<OptionsGUI>(md.optionsRoot);

		md.lobbyRoot = Obj("Lobby", menus);
		Lobby lobby = Add<Lobby>(md.lobbyRoot);
		UIPagedView pages = Add<UIPagedView>(Obj("pages", md.lobbyRoot.transform));
		// The primary and secondary roots are moved under the paged view, one page each.
		lobby.primaryRoot.transform.parent = pages.transform;
		lobby.secondaryRoot.transform.parent = pages.transform;
		lobby.pagedView = pages;
		// Each page gets its own stats window, parented to that page's root.
		lobby.gunStatsWindowPrimary = Stats(lobby.primaryRoot.transform, "gunStatsWindowPrimary");
		lobby.gunStatsWindowSecondary = Stats(lobby.secondaryRoot.transform, "gunStatsWindowSecondary");
		// Each page holds its gun's name, zones, progress and buttons; the button texts are the scene's.
		Under(lobby.primaryRoot, lobby.weaponNameTextPrimary, lobby.weaponZonePrimary, lobby.gunProgressPrimary, lobby.weaponDisplaySpotPrimary, lobby.upgradeButtonPrimary, lobby.swapButtonPrimary);
		Under(lobby.secondaryRoot, lobby.weaponNameTextSecondary, lobby.weaponZoneSecondary, lobby.gunProgressSecondary, lobby.weaponDisplaySpotSecondary, lobby.upgradeButtonSecondary, lobby.swapButtonSecondary, lobby.unequipSecondaryButton);
		Under(lobby.swapButtonPrimary, lobby.swapButtonTextPrimary);
		Under(lobby.swapButtonSecondary, lobby.swapButtonTextSecondary);
		Label(lobby.upgradeButtonPrimary.transform, "label", "Upgrade");
		Label(lobby.upgradeButtonSecondary.transform, "label", "Upgrade");
		Label(lobby.unequipSecondaryButton.transform, "label", "Unequip");

		md.missionSelectRoot = Obj("MissionSelect", menus);
		MissionSelect select = Add<MissionSelect>(md.missionSelectRoot);
		select.missionButtonPrefab = MissionButtonPrefab().gameObject;
		// Index i gives pages named Zone1 to Zone3, one for each zone number that appears in the
		// guns' validZones.
		select.pages = new MissionPage[3];
		for (int i = 0; i < 3; i++) {
			MissionPage page = select.pages[i] = Child<MissionPage>(md.missionSelectRoot.transform, "Zone" + (i + 1));
			Under(page.rightSidePanel, page.infoHeading, page.infoDesc, page.rewardGold, page.rewardCash, page.staminaUsed, page.equipmentStatus, page.playButton, page.fixEquipmentButton);
			Under(page.blocker, page.blockerLabel, page.downloadButton);
			Label(page.playButton.transform, "label", "Play");
			Label(page.fixEquipmentButton.transform, "label", "Fix");
			Label(page.downloadButton.transform, "label", "Download");
		}

		md.missionCompleteRoot = Obj("Result", menus);
		Add<MissionResult>(md.missionCompleteRoot);

		md.weaponsRoot = Obj("Weapons", menus);
		md.weaponsRoot.AddComponent<BackHandler>();
		WeaponShop shop = Add<WeaponShop>(md.weaponsRoot);
		shop.weaponButtonPrefab = WeaponButtonPrefab().gameObject;
		shop.statsWindow = Stats(md.weaponsRoot.transform, "statsWindow");

		md.swapRoot = Obj("Swap", menus);
		md.swapRoot.AddComponent<BackHandler>();
		SwapWeapons swap = Add<SwapWeapons>(md.swapRoot);
		// The swap screen reuses the very same WeaponButton prefab object as the shop, so its
		// "Owned" label exists only once.
		swap.weaponButtonPrefab = shop.weaponButtonPrefab;
		swap.statsWindow = Stats(md.swapRoot.transform, "statsWindow");
		Label(swap.equipButton.transform, "label", "Equip");

		md.upgradeRoot = Obj("Upgrade", menus);
		UpgradeWeapon upgrade = Add<UpgradeWeapon>(md.upgradeRoot);
		upgrade.categoryButtonPrefab = CategoryButtonPrefab().gameObject;
		upgrade.statsWindow = Stats(md.upgradeRoot.transform, "statsWindow");

		md.coinStoreRoot = Obj("CoinStore", menus);
		CoinStore store = md.coinStoreRoot.AddComponent<CoinStore>();
		store.goldRoot = Obj("goldRoot", md.coinStoreRoot.transform);
		store.cashRoot = Obj("cashRoot", md.coinStoreRoot.transform);
		// Gold packs go under goldRoot and cash packs under cashRoot; for example, "Chest of Gold"
		// starts with 300 coins of Currency.Gold.
		store.items = new CoinStoreItem[] {
			CoinPack(store.goldRoot, "gold_small", "Pouch of Gold", 25, Currency.Gold),
			CoinPack(store.goldRoot, "gold_medium", "Bag of Gold", 140, Currency.Gold),
			CoinPack(store.goldRoot, "gold_large", "Chest of Gold", 300, Currency.Gold),
			CoinPack(store.cashRoot, "cash_small", "Wad of Cash", 1000, Currency.Cash),
			CoinPack(store.cashRoot, "cash_medium", "Stack of Cash", 6000, Currency.Cash),
			CoinPack(store.cashRoot, "cash_large", "Vault of Cash", 13000, Currency.Cash),
		};
		Wire(store);
		Label(store.offerHighlight.transform, "label", "Best offer");

		md.statusBarRoot = Obj("StatusBar", menus);
		Add<StatusBar>(md.statusBarRoot);

		md.loadingRoot = Obj("Loading", menus);
		LoadingWindow loading = Add<LoadingWindow>(md.loadingRoot);
		// From here md.loadingRoot refers to the window's inner root, so the hiding loop below
		// hides that inner root while the outer Loading object and its LoadingWindow stay active.
		md.loadingRoot = loading.loadingRoot;
		Under(loading.loadingRoot, loading.heading, loading.message, loading.progress);
		// loadProgress is the same progress object the loading window holds, so both refer to one
		// widget.
		md.loadProgress = loading.progress;

		GameObject modal = Obj("Modal", menus);
		ModalWindow mw = Add<ModalWindow>(modal);
		Under(mw.modalRoot, mw.heading, mw.message, mw.button1GO, mw.button2GO);
		Under(mw.button1GO, mw.button1label);
		Under(mw.button2GO, mw.button2label);

		GameObject tutorial = Obj("Tutorial", r);
		TutorialManager tm = tutorial.AddComponent<TutorialManager>();
		tm.message = new TutorialMessage();
		tm.message.messageParent = Obj("messageParent", tutorial.transform);
		Transform mp = tm.message.messageParent.transform;
		tm.message.tutRoot = Obj("tutRoot", mp);
		tm.message.tutPanel = Obj("tutPanel", tm.message.tutRoot.transform).AddComponent<UIPanel>();
		tm.message.tutHeading = Label(tm.message.tutRoot.transform, "tutHeading");
		tm.message.tutLabel = Label(tm.message.tutRoot.transform, "tutLabel");
		// The arrow sits under messageParent beside tutRoot rather than inside it, so it can be
		// placed apart from the heading and label.
		tm.message.tutArrow = Obj("tutArrow", mp);
		tm.message.tutArrowLabel = Label(tm.message.tutArrow.transform, "tutArrowLabel");

		md.buyButtonSinglePrefab = BuyButtonSingle();
		md.buyButtonDoublePrefab = BuyButtonDouble();
		// Builds the mission rig and the zombie prefab under prefabs and keeps the rig on the
		// director as the template for each mission.
		md.sceneCommonRoot = MissionScene.SceneCommonRoot();
		Wire(md);

		// The opening, status bar, coin store and modal are not in this list and stay active.
		foreach (GameObject screen in new[] { md.optionsRoot, md.lobbyRoot, md.missionSelectRoot, md.missionCompleteRoot, md.weaponsRoot, md.swapRoot, md.upgradeRoot, md.loadingRoot }) {
			screen.SetActive(false);
		}
		// Activating the root last lets every component start with all of its references already
		// assigned.
		root.SetActive(true);
	}

	/// <summary>
	/// Makes one store item under the given tab with its id, display name, starting coin count and
	/// currency.
	/// </summary>
	static CoinStoreItem CoinPack(GameObject tab, string id, string name, int coins, Currency currency) {
		GameObject go = Obj(id, tab.transform);
		// The item is kept inactive while its fields are filled, so its component only becomes
		// active once the id, name, count and currency are set.
		go.SetActive(false);
		CoinStoreItem item = Add<CoinStoreItem>(go);
		item.coinID = id;
		item.coinName = name;
		item.origNumCoins = coins;
		item.currency = currency;
		go.SetActive(true);
		return item;
	}

	/// <summary>
	/// The opening screen's scenery and its scripts.
	/// </summary>
	static GameObject OpeningScenery(Transform parent) {
		GameObject scenery = Obj("OpeningScene", parent);
		GameObject cam = Obj("OpeningCamera", scenery.transform, 0f, 2f, -10f);
		cam.AddComponent<Camera>();
		cam.AddComponent<OpeningCameraMove>();
		Fogger fog = Add<Fogger>(Obj("Fog", scenery.transform));
		// The fog puff is a prefab object under prefabs, not part of the scenery.
		fog.fogPrefab = Obj("fogPuff", prefabs);
		Model<MeshRenderer>(fog.fogPrefab);
		Model<MeshRenderer>(Obj("Water", scenery.transform, 0f, -1f, 20f)).gameObject.AddComponent<WaterMover>();
		Model<MeshRenderer>(Obj("Deer", scenery.transform, -5f, 0f, 15f)).gameObject.AddComponent<DeerMove>();
		GameObject crowd = Obj("ZombieCrowd", scenery.transform, 0f, 0f, 25f);
		Model<SkinnedMeshRenderer>(Obj("zombieA", crowd.transform, -1f, 0f, 0f));
		Model<SkinnedMeshRenderer>(Obj("zombieB", crowd.transform, 1f, 0f, 0f));
		// The combiner sits on the crowd parent, whose two children both have skinned mesh
		// renderers.
		crowd.AddComponent<SkinnedMeshCombiner>();
		scenery.AddComponent<Force60FPS>();
		// ReadSceneNames gets a reference to the same BuildLevels array, not a copy.
		Add<ReadSceneNames>(scenery).scenes = BuildLevels;
		return scenery;
	}

}
