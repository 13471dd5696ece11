/*
 * Runs the persistent menu layer of a zombie shooter. Awake sets up a single instance and keeps it
 * across level loads. It connects the Tapjoy and Chartboost ad libraries and starts background
 * coroutines that load cached extra zones, credit the offer balance, sync the clock every 5
 * minutes and fetch news every 30 minutes. Screen changes go through LoadGUI, which shows the new
 * root at once and hides the old one a frame later; currScreen and lastScreen drive ClickedBack. A
 * mission runs from DoLoadLevel to EndMission, or to AbortMission from the pause dialog, sharing
 * currMission, the shot counters and isGameActive.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using JsonFx.Json;

// the controller class for menus, instantiated an persists across levels.

public class MenuDirector : MonoBehaviour 
{
	/// <summary>
	/// Set by the first Awake only; GetBuyButton reads prefabs through it rather than through this.
	/// </summary>
	public static MenuDirector instance;
	/// <summary>
	/// Selects the Chartboost ID pair in InitChartboost and is matched by name against announcement
	/// platforms.
	/// </summary>
	private Platform currPlatform = Platform.GooglePlay;
	private bool isDebugMode = false;
	private bool isFreeMoney = false;
	private bool resetAll = false;
	
	public GameObject menusRoot;
	public GameObject playButton;
	public GameObject optionsButton;
	public GameObject optionsRoot;
	public GameObject openingRoot;
	public GameObject upgradeRoot;
	public GameObject openingSceneRoot;
	public GameObject lobbyRoot;
	public GameObject weaponsRoot;
	public GameObject swapRoot;
	public GameObject missionSelectRoot;
	public GameObject missionCompleteRoot;
	public GameObject buyButtonDoublePrefab;
	public GameObject buyButtonSinglePrefab;
	public GameObject loadingRoot;
	public GameObject coinStoreRoot;
	public GameObject statusBarRoot;
	public UISlider loadProgress;
	public AudioClip[] hangSounds;
	public GameObject sceneCommonRoot;
	
	/// <summary>
	/// Plain GET endpoints, each polled by its own coroutine; the balance endpoint also takes snuid
	/// and reset query parameters.
	/// </summary>
	private string timeServerEndpoint = "http://game.example/ServerServlet";
	private string newsServerEndpoint = "https://game.example/news";
	private string tjBalanceEndpoint = "https://game.example/tjbalance";
	private bool isTapjoyConnected = false;
	private bool isTJFullscreenAdsLoaded = false;
	private bool isCheckingTJBalance = false;
	
	private string extraLevelsURLAndroid = "https://content.example/AdditionalZonesAndroid.unity3d";
	private string extraLevelsURLEditor = "https://content.example/AdditionalZonesEditor.unity3d";
	private string extraLevelsURLiOS = "https://content.example/AdditionalZonesiOS.unity3d";
	/// <summary>
	/// Passed with the URL to Unity's cache, so a different number makes a new download instead of
	/// reusing the cached bundle.
	/// </summary>
	private int extraLevelsVersion = 3;
	/// <summary>
	/// Set once the zone bundle has been loaded, from the cache or by download; IsExtraLevelsReady
	/// reads it.
	/// </summary>
	private bool isExtraLevelsDownloaded = false;
	
	/// <summary>
	/// In the editor this returns the Android URL, so editor runs share the Android cache entry.
	/// </summary>
	public string GetExtraLevelsURL() {
		if (Application.isEditor) return extraLevelsURLAndroid;
		else if (Application.platform == RuntimePlatform.Android) return extraLevelsURLAndroid;
		else return extraLevelsURLiOS;
	}
	
	public int GetExtraLevelsVersion() {
		return extraLevelsVersion;
	}
	public bool IsDebugMode() { return isDebugMode; }
	public bool IsFreeMoney() { return isFreeMoney; }
	public Platform GetPlatform() { return currPlatform; }
	public bool IsResetAllData() { return resetAll; }
	
	/* The time difference between our local time and the server */
	public TimeSpan timeDifference { get; set; }
	
	/* Accuracy data */
	public int shotsTaken { get; set; }
	public int shotsHit { get; set; }
	
	/// <summary>
	/// Instance of sceneCommonRoot made for the running mission; CloseMission destroys it and uses
	/// its presence to tell whether a level must be unloaded.
	/// </summary>
	GameObject currSceneRoot;
	
	/// <summary>
	/// Set by HideScreen one frame after a switch; ClickedBack uses it to return from Upgrade or
	/// CoinStore to where the user came from.
	/// </summary>
	private GUIScreen lastScreen;
	private GUIScreen currScreen;
	/// <summary>
	/// Guards DoLoadLevel so a second call while one load is running does nothing.
	/// </summary>
	private bool isLoadingMission = false;

	private void Awake() 
	{
		// Only the first instance initializes; any later one skips every step below, including
		// DontDestroyOnLoad.
		if (instance == null) 
		{
			instance = this;
			timeDifference = TimeSpan.Zero;
			
			Application.targetFrameRate = 60;
			
			// Tapjoy setup comes before the balance check started below, so the viewClosed handler
			// is registered by the time offers can be shown.
			StartTapjoy();
			
			InitChartboost();
			
			DontDestroyOnLoad(gameObject);
			
			ShowOpeningScreen(true);
			currScreen = GUIScreen.Opening;
			
			// The four coroutines run on this persistent object, so they keep going across level
			// loads; time and news loop forever.
			StartCoroutine(DoCheckLoadExtraLevels());
			StartCoroutine(DoCheckTJBalance());
			StartCoroutine(DoSyncTime());
			StartCoroutine(DoGetNews());
		}
	}
	
	private void InitChartboost() {
		// Both handlers only log; caching is requested before each mission load and checked again
		// before showing.
		Chartboost.didFailToCacheInterstitialEvent += (CBLocation location) => {
			Debug.LogError("Didn't cache interstitial at " + location);
		};
		Chartboost.didCacheInterstitialEvent += (CBLocation location) => {
			Debug.Log("Cached interstitial at " + location);
		};
		
		Debug.Log ("Chartboost initting");
		//Only call this method once during your app session	
		if (currPlatform == Platform.Amazon) {
			Chartboost.init("YOUR_CHARTBOOST_AMAZON_APP_ID", "YOUR_CHARTBOOST_AMAZON_APP_SIGNATURE", "YOUR_CHARTBOOST_IOS_APP_ID", "YOUR_CHARTBOOST_IOS_APP_SIGNATURE", true);	
		} else {
			Chartboost.init("YOUR_CHARTBOOST_ANDROID_APP_ID", "YOUR_CHARTBOOST_ANDROID_APP_SIGNATURE", "YOUR_CHARTBOOST_IOS_APP_ID", "YOUR_CHARTBOOST_IOS_APP_SIGNATURE", true);
		}
	}

	private void StartTapjoy()
	{
		Debug.Log ("Connecting TJ");
		// The callbacks are attached after the connect request; a connect result raised before
		// then would not reach TapjoyConnected.
		TapjoyPlugin.RequestTapjoyConnect("YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY");
		TapjoyPlugin.connectCallSucceeded += () => {
			TapjoyConnected();
		};
		TapjoyPlugin.connectCallFailed += () => {
			Debug.LogError("Tapjoy didn't connect!");
		};
		TapjoyPlugin.showOffersFailed += () => {
			Debug.LogError ("Tapjoy show offers failed");
		};
		
		TapjoyPlugin.EnableDisplayAdAutoRefresh(false);
		// Closing the offers web view starts a balance check so currency earned there is credited;
		// DoCheckTJBalance ignores the call if a check is already running.
		TapjoyPlugin.viewClosed += (TapjoyViewType viewType) => {
			if (viewType == TapjoyViewType.OffersWebView) {
				StartCoroutine(DoCheckTJBalance());
			}
		};
		
		Debug.Log ("Setting TJ UID");
		// The device ID used here is also the snuid sent to the balance endpoint, linking earned
		// offers to this device.
		TapjoyPlugin.SetUserID(SystemInfo.deviceUniqueIdentifier);
		Debug.Log ("Done starting TJ");
	}
	
	private void TapjoyConnected() {
		Debug.Log("Tapjoy connected.");
		isTapjoyConnected = true;
	}
	
	public bool IsTapjoyConnected() {
		return isTapjoyConnected;
	}

	public bool IsGameActive()
	{
		return isGameActive;
	}
	
	public void SetGameActive(bool act)
	{
		isGameActive = act;
	}
	
	/// <summary>
	/// Builds a new buy button from the double or single prefab depending on price.isDoublePrice;
	/// the caller owns the returned object and must parent or destroy it.
	/// </summary>
	public GameObject GetBuyButton(Price price, string heading, BuyButtonCB cb) {
		if (price.isDoublePrice) {
			BuyButtonDouble b = ((GameObject) GameObject.Instantiate(instance.buyButtonDoublePrefab)).GetComponent<BuyButtonDouble>();
			b.Init(price.doublePrice, cb, heading);
			return b.gameObject;
		} else {
			BuyButtonSingle b = ((GameObject) GameObject.Instantiate(instance.buyButtonSinglePrefab)).GetComponent<BuyButtonSingle>();
			b.Init(price.singlePrice, cb, heading);
			return b.gameObject;
		}
	}
	
	public GUIScreen GetCurrentScreen() {
		return currScreen;	
	}
	
	/// <summary>
	/// Runs at startup and only loads the zone bundle if this URL and version are already cached,
	/// so it never starts a download; with 10 or more levels present it just marks the zones ready.
	/// </summary>
	public IEnumerator DoCheckLoadExtraLevels() {
		Debug.Log ("Levels: " + Application.levelCount);
		if (Application.levelCount < 10) {
			if (Caching.IsVersionCached(GetExtraLevelsURL(), GetExtraLevelsVersion())) {
				WWW loadLevs = WWW.LoadFromCacheOrDownload(GetExtraLevelsURL(), GetExtraLevelsVersion());
				yield return loadLevs;
				
				// LoadAll registers the bundle's scenes, which is what raises
				// Application.levelCount.
				loadLevs.assetBundle.LoadAll();
				Debug.Log ("Loaded all from cache. Levels: " + Application.levelCount);
				isExtraLevelsDownloaded = true;
			}
		} else {
			isExtraLevelsDownloaded = true;	
		}
	}
	
	/// <summary>
	/// The user-started download: it shows a loading window with a 120 second limit and copies
	/// download progress from 0 to 1 into loadProgress each frame.
	/// </summary>
	public IEnumerator DoActuallyLoadExtraLevels() {
		yield return null;
		if (Application.levelCount < 10) {
			LoadingWindow.instance.ShowLoading("Downloading", "Getting all zones", true, 120.0f, "Error. Try again later.");
			
			WWW loadLevs = WWW.LoadFromCacheOrDownload(GetExtraLevelsURL(), GetExtraLevelsVersion());
			while (!loadLevs.isDone) {
				loadProgress.value = loadLevs.progress;
				yield return null;
			}
			
			// On failure isExtraLevelsDownloaded stays false, so a later call tries again, reusing
			// any cached part.
			if (loadLevs.error == null) {
				loadLevs.assetBundle.LoadAll();
				isExtraLevelsDownloaded = true;
				Debug.Log ("Loaded all. Levels: " + Application.levelCount);
				
				LoadingWindow.instance.HideLoading();
				yield return null;
			} else {
				Debug.LogError("Couldn't load: " + loadLevs.error);
				LoadingWindow.instance.HideLoading();
				ModalWindow.instance.ShowMessage("Error", "Couldn't download. Try again later.", new ModalButton("OK", () => {}), null);
			}
		}
	}
	
	/// <summary>
	/// Ready when the levels are already built in, when the CityFoggy zone level can be streamed,
	/// or when the bundle was loaded in this session.
	/// </summary>
	public bool IsExtraLevelsReady() {
		if (Application.levelCount >= 10) {
			return true;
		}
		return Application.CanStreamedLevelBeLoaded(ZombieSetting.CityFoggy) || isExtraLevelsDownloaded;
	}
	
	/// <summary>
	/// Hiding the opening also turns on the status bar; showing it leaves the status bar as it was
	/// and forces lobby and options off.
	/// </summary>
	public void ShowOpeningScreen(bool show) {
		if (show) {
			openingSceneRoot.SetActive(true);
			lobbyRoot.SetActive(false);
			optionsRoot.SetActive(false);	
			openingRoot.SetActive(true);
		} else {
			openingSceneRoot.SetActive(false);
			openingRoot.SetActive(false);
			statusBarRoot.SetActive(true);	
		}
	}
	
	private void Start() 
	{
		UIEventListener.Get(playButton).onClick += ClickedPlay;
		UIEventListener.Get(optionsButton).onClick += ClickedOptions;
	}
	
	// Update is called once per frame
	private void Update () 
	{
	}
	
	/// <summary>
	/// Specials and any value without a case map to null, so LoadGUI must not be given them.
	/// </summary>
	public GameObject GetRootForGUI(GUIScreen screen) {
		switch (screen) {
		case GUIScreen.CoinStore:
			return coinStoreRoot;
		case GUIScreen.MissionSelect:
			return missionSelectRoot;
		case GUIScreen.Lobby:
			return lobbyRoot;
		case GUIScreen.Opening:
			return openingRoot;
		case GUIScreen.Options:
			return optionsRoot;
		case GUIScreen.Result:
			return missionCompleteRoot;
		case GUIScreen.Specials:
			return null;
		case GUIScreen.Swap:
			return swapRoot;
		case GUIScreen.Upgrade:
			return upgradeRoot;
		case GUIScreen.Weapons:
			return weaponsRoot;
		default:
			return null;
		}
	}
	
	/// <summary>
	/// Show and hide order: opening handling, side effects of leaving Result or Options, the store
	/// gate, then showing the new root, with hiding deferred one frame.
	/// </summary>
	public void LoadGUI(GUIScreen screenToShow, GUIScreen screenToHide) {
		if (screenToShow == GUIScreen.Opening) {
			ShowOpeningScreen(true);
		} else if (screenToHide == GUIScreen.Opening) {
			ShowOpeningScreen(false);
		}
		
		if (screenToHide == GUIScreen.Result) {
			// Leaving Result unloads the mission level and destroys the scene root through
			// CloseMission.
			StartCoroutine(CloseMission());
		} else if (screenToHide == GUIScreen.Options) {
			GameStateManager.instance.SaveState();
		}
		
		// If the store is not initialized, a message is shown and nothing switches: currScreen
		// stays put and no screen is hidden.
		if (screenToShow == GUIScreen.CoinStore) {
			if (CoinStore.instance.IsStoreInitialized()) {
				CoinStore.instance.Refresh();
			} else {
				ModalWindow.instance.ShowMessage("Unavailable", "The money store is not available. Try again later.", new ModalButton("OK", () => {}), null);
				return;
			}
		}
		currScreen = screenToShow;
		
		
		GetRootForGUI(screenToShow).SetActive(true);
		// Each screen root may answer Refresh to rebuild its contents on every show;
		// DontRequireReceiver allows roots without it.
		GetRootForGUI(screenToShow).SendMessage("Refresh", SendMessageOptions.DontRequireReceiver);
		
		StartCoroutine(HideScreen(screenToHide));
	}
	
	/* Give a frame to render */
	private IEnumerator HideScreen(GUIScreen screenToHide) {
		// Waiting one frame lets the new screen render before the old one turns off, so no frame
		// is drawn with neither visible.
		yield return null;
		GetRootForGUI(screenToHide).SetActive(false);
		lastScreen = screenToHide;
	}
	
	/// <summary>
	/// Opening, Weapons and Swap have no back action here; pressing back on them does nothing.
	/// </summary>
	public void ClickedBack() {
		Debug.Log("Menu director clicked back");
		if (currScreen == GUIScreen.Lobby) {
			LoadGUI(GUIScreen.Opening, GUIScreen.Lobby);
		} else if (currScreen == GUIScreen.Options) {
			LoadGUI(GUIScreen.Opening, GUIScreen.Options);
		} else if (currScreen == GUIScreen.Upgrade) {
			// Going back to Upgrade or CoinStore would loop, so those cases go to the Lobby
			// instead. Example: Weapons to Upgrade, then back, returns to Weapons.
			if (lastScreen != GUIScreen.Upgrade && lastScreen != GUIScreen.CoinStore) {
				LoadGUI(lastScreen, GUIScreen.Upgrade);
			} else {
				LoadGUI(GUIScreen.Lobby, GUIScreen.Upgrade);
			}
		} else if (currScreen == GUIScreen.MissionSelect) {
			LoadGUI(GUIScreen.Lobby, GUIScreen.MissionSelect);
		} else if (currScreen == GUIScreen.Result) {
			LoadGUI(GUIScreen.Lobby, GUIScreen.Result);
		} else if (currScreen == GUIScreen.CoinStore) { 
			// From the coin store back always returns to the screen hidden when the store opened,
			// read from lastScreen.
			LoadGUI(lastScreen, GUIScreen.CoinStore);
		}
	}
	
	/// <summary>
	/// Sets root visibility directly instead of using LoadGUI, so lastScreen is not updated by this
	/// switch.
	/// </summary>
	private void ClickedPlay(GameObject g) 
	{
		ShowOpeningScreen(false);
		lobbyRoot.SetActive(true);
		currScreen = GUIScreen.Lobby;
	}
	
	private void ChartboostCacheInterstitial() {
		Debug.Log ("Caching CB interstitial");
		// Skips the request when an interstitial is already cached, so at most one is held for the
		// default location.
		if (Chartboost.hasCachedInterstitial(CBLocation.Default)) return;

		Debug.Log("Actually calling cache");
		Chartboost.cacheInterstitial(CBLocation.Default);
	}
	
	/// <summary>
	/// Loading steps: record the mission and equipment, reset shot counters, take stamina, load the
	/// level, build the scene, start zombies, hide menus, show an optional preview, then start
	/// play. Stamina is deducted before the load begins.
	/// </summary>
	public IEnumerator DoLoadLevel(Mission miss, bool showPreview = true) {
		if (!isLoadingMission) {
			isLoadingMission = true;
			
			currMission = miss;
			// The equipment snapshot uses the primary and secondary guns equipped at load time,
			// with the mission's requirement and zone.
			currEquipmentStatus = new EquipmentStatus(miss.missionRequirement, WeaponsManager.instance.GetPrimaryGun(), WeaponsManager.instance.GetSecondaryGun(), currMission.zoneNumber);
			
			//set accuracy data to 0
			shotsHit = 0;
			shotsTaken = 0;
			
			//deduct stamina from player
			GameStateManager.instance.DeductStamina(miss.staminaUsed);
			
			// show loading screen
			LoadingWindow.instance.ShowLoading("", "Loading...", true, 30.0f, "Error. Try again later.");
			yield return null;
			
			Debug.Log("Loading level: " + miss.setting.levelName);
			
			ChartboostCacheInterstitial();
			
			AsyncOperation loadLev = Application.LoadLevelAsync(miss.setting.levelName);
			
			while(!loadLev.isDone) {
				yield return null;
				// The level load fills only 80% of the bar; the remainder is set once zombies are
				// started. Example: load progress 0.5 shows 0.4.
				LoadingWindow.instance.progress.value = loadLev.progress * 0.8f;
			}
			
			//instantiate the scene root
			currSceneRoot = GameObject.Instantiate(sceneCommonRoot) as GameObject;
			
			// Darkness above 0 turns on both darkeners and uses it as overlay alpha; otherwise
			// alpha is zeroed. The material is shared, so a dark mission would otherwise tint
			// later ones.
			if (miss.atmosphere != null && miss.atmosphere.darkness > 0f) {
				Director.instance.darkener.SetActive(true);
				Director.instance.bulletCamDarkener.SetActive(true);
				Director.instance.darkener.renderer.sharedMaterial.color = new Color (0f, 0f, 0f, miss.atmosphere.darkness);
			} else {
				Director.instance.darkener.renderer.sharedMaterial.color = new Color (0f,0f,0f,0f);
			}
			yield return null;
			
			ZombieManager.instance.StartWithMission(miss);
			LoadingWindow.instance.progress.value = 1f;
			
			//give it a chance then hide loading
			yield return null;
			yield return null;
			yield return null;
			
			yield return new WaitForSeconds(0.2f);
			
			statusBarRoot.SetActive(false);
			missionSelectRoot.SetActive(false);
			
			LoadingWindow.instance.HideLoading();
			menusRoot.SetActive(false);
			
			// The zombie preview plays only when showPreview is set, the mission is not Hard or
			// VeryHard and it does not skip the preview; the coroutine waits for it to finish.
			if (showPreview && miss.difficulty != ZombieDifficulty.Hard && miss.difficulty != ZombieDifficulty.VeryHard && !miss.isSkipPreview) {
				yield return StartCoroutine(Director.instance.zombiePreview.ShowZombies(miss, ZombieManager.instance.GetLivingZombies(), Director.instance.inGameControls.charCam));
			}
			
			// isGameActive turns on only after the preview, so announcements are not shown during
			// it; the loading flag clears last.
			isGameActive = true;
			ZombieManager.instance.StartMissionOfficially();
			StartCoroutine(Director.instance.inGameControls.StartMission());
			TutorialManager.instance.MissionStarted();
			isLoadingMission = false;
		}
	}
	
	private void ApplyReward(MissionReward reward, float expMultiplier) {
		GameStateManager.instance.ApplyReward(reward, expMultiplier);
	}
	
	private Mission currMission;
	
	public Mission GetCurrentMission() { return currMission; }
	
	private EquipmentStatus currEquipmentStatus;
	
	public EquipmentStatus GetCurrentEquipmentStatus() { return currEquipmentStatus; }
	
	private bool isGameActive = false;
	
	private void ChartboostShowInterstitial() {
		if (Chartboost.hasCachedInterstitial(CBLocation.Default) && ShouldShowAd()) {
			Chartboost.showInterstitial(CBLocation.Default);
		}
	}
	
	public void ShowCoinStoreOffer(Currency currency, int val, GUIScreen hideScreen) {
		LoadGUI(GUIScreen.CoinStore, hideScreen);
		if (currency == Currency.Gold) {
			CoinStore.instance.GoToOffer(CoinStoreView.Gold, val);
		} else {
			CoinStore.instance.GoToOffer(CoinStoreView.Cash, val);
		}
	}
	
	public void ShowCoinStoreOfferFree(Currency currency, int val, GUIScreen hideScreen, bool goDirectlyToTJ = true) {
		LoadGUI(GUIScreen.CoinStore, hideScreen);
		CoinStore.instance.GoToFree(currency, goDirectlyToTJ);
	}
	
	/// <summary>
	/// Rewards are applied before any waiting, so a success is credited even if the result screen
	/// is never seen.
	/// </summary>
	public IEnumerator EndMission(Mission currentMission, bool isSuccess) {
		isGameActive = false;
		
		if (isSuccess) {
			// Accuracy is hits over shots, 0 when no shot was taken; the XP multiplier runs from
			// 0.5 to 2.0. Example: 30 of 40 hits gives 0.75, and Lerp gives 0.5 + 1.5 * 0.75 =
			// 1.625.
			float accuracy = shotsTaken > 0 ? (float)shotsHit / shotsTaken : 0f;
			float expMult = Mathf.Lerp(0.5f, 2.0f, accuracy);
			
			ApplyReward(currentMission.reward, expMult);
			GameStateManager.instance.AddCompletedMission(currentMission.missionID);
		}
		yield return new WaitForSeconds(2.0f);
		
		currScreen = GUIScreen.Result;
		statusBarRoot.SetActive(true);
		menusRoot.SetActive(true);
		missionCompleteRoot.SetActive(true);
		// MissionResult receives the same counters used for the multiplier.
		missionCompleteRoot.GetComponent<MissionResult>().Init (currentMission, isSuccess, shotsTaken, shotsHit);
		
		yield return new WaitForSeconds(2.0f);
		// The interstitial shows 4 seconds after the mission ends and only after a success, using
		// what DoLoadLevel cached.
		if (isSuccess) {
			ChartboostShowInterstitial();
		}
		// A tutorial message still open at the end is closed half a second later.
		if (TutorialManager.instance.message.messageParent.activeInHierarchy) {
			StartCoroutine(DoHideTutorial());
		}
	}
	
	private IEnumerator DoHideTutorial() {
		yield return new WaitForSeconds(0.5f);
		TutorialManager.instance.Finish();
	}
	
	private bool ShouldShowAd() {
		return true;
	}
	
	private void ClickedOptions(GameObject g) {
		optionsRoot.SetActive(true);
		openingRoot.SetActive(false);
		openingSceneRoot.SetActive(false);
		currScreen = GUIScreen.Options;
	}
	
	/// <summary>
	/// If an owned weapon fits the needed zone and primary type, the swap screen handles the fix;
	/// otherwise the weapon shop does.
	/// </summary>
	public void FixWrongZonePrimary(EquipmentFix fix) {
		if (WeaponsManager.instance.GetWeaponForZoneAndWeaponType(fix.zoneNeeded, fix.weaponTypeNeededPrimary, true) != null) {
			LoadGUI(GUIScreen.Swap, GUIScreen.MissionSelect);
			SwapWeapons sw = swapRoot.GetComponent<SwapWeapons>();
			sw.DoFixZonePrimary(fix);
		} else {
			LoadGUI(GUIScreen.Weapons, GUIScreen.MissionSelect);
			WeaponShop ws = weaponsRoot.GetComponent<WeaponShop>();
			ws.DoFixZonePrimary(fix);
		}
	}
	
	public void FixWrongZoneSecondary(EquipmentFix fix) {
		// The secondary case checks only the zone, not a weapon type.
		if (WeaponsManager.instance.GetWeaponForZone(fix.zoneNeeded, true) != null) {
			LoadGUI(GUIScreen.Swap, GUIScreen.MissionSelect);
			SwapWeapons sw = swapRoot.GetComponent<SwapWeapons>();
			sw.DoFixZoneSecondary(fix);
		} else {
			LoadGUI(GUIScreen.Weapons, GUIScreen.MissionSelect);
			WeaponShop ws = weaponsRoot.GetComponent<WeaponShop>();
			ws.DoFixZoneSecondary(fix);
		}
	}
	
	
	
	public void FixWrongWeaponPrimary(EquipmentFix fix) {
		if (WeaponsManager.instance.GetWeaponForZoneAndWeaponType(fix.zoneNeeded, fix.weaponTypeNeededPrimary, true) != null) {
			LoadGUI(GUIScreen.Swap, GUIScreen.MissionSelect);
			SwapWeapons sw = swapRoot.GetComponent<SwapWeapons>();
			sw.DoFixWeaponTypePrimary(fix);
		} else {
			LoadGUI(GUIScreen.Weapons, GUIScreen.MissionSelect);
			WeaponShop ws = weaponsRoot.GetComponent<WeaponShop>();
			ws.DoFixWeaponTypePrimary(fix);
		}
	}
	
	public void FixNoSecondaryGunAllowed(EquipmentFix fix) {
		LoadGUI(GUIScreen.Lobby, GUIScreen.MissionSelect);
		Lobby lob = lobbyRoot.GetComponent<Lobby>();
		// Lobby page 1 is opened for this fix; the fix details are not used.
		lob.pagedView.gotoPage(1);
	}
	
	/// <summary>
	/// Checks whether the gun could ever reach the minimum: the type must match, the zone must be
	/// valid, and base attributes plus every available upgrade must give a CompareTo result of 1.
	/// </summary>
	private bool IsUpgradeableToMinimum(EquipmentFix fix, Gun currGun) {
		if (currGun.weaponType != fix.weaponTypeNeededPrimary) return false;
		if (!(new List<int>(currGun.validZones)).Contains(fix.zoneNeeded)) return false;
		
		List<GunUpgrade> upgs = currGun.GetAllAvailableUpgrades();
		GunAttributes tempAttributes = GunAttributes.Copy(currGun.baseAttributes);
		foreach(GunUpgrade gu in upgs) {
			tempAttributes += gu.upgradeEffect.attributesIncrease;
		}
		
		if (tempAttributes.CompareTo(fix.minAttributes) == 1) {
			return true;
		} else {
			return false;	
		}
	}
	
	/// <summary>
	/// Returns the first purchasable upgrade that IsCloser reports as moving current attributes
	/// toward the minimum, or null when none does.
	/// </summary>
	private GunUpgrade GetUpgradeToMakeCloserToMin(EquipmentFix fix, Gun gun) {
		GunAttributes currAttributes = gun.GetAttributesWithUpgrades();
		
		List<GunUpgrade> avail = WeaponsManager.instance.GetAllPurchaseableUpgrades(gun);
		foreach(GunUpgrade next in avail) {
			GunAttributes newAttrs = currAttributes + next.upgradeEffect.attributesIncrease;
			Debug.Log ("Closer Upgrade: \nnew attrs: " + newAttrs + "\nattrs needed: " +  fix.minAttributes);
			
			if (newAttrs.IsCloser(currAttributes, fix.minAttributes)) {
				Debug.Log ("Found an upgrade path step for an existing gun! " + next.name);
				return next;
			} 
		}
		Debug.LogError("No upgrade takes us closer to the target...");
		return null;
	}			
			
	/// <summary>
	/// Tries in order: swap to an owned weapon that already qualifies; buy one upgrade that makes
	/// an owned weapon qualify; an upgrade step for the equipped primary if it can eventually
	/// qualify; the same for other owned weapons; finally the weapon shop. Each found step returns
	/// at once.
	/// </summary>
	public void FixWrongAttributes(EquipmentFix fix) {
		Debug.Log ("Fixing wrong attributes");
		// if we already own the right type of wep for the zone (rifle, shotgun), give it to you for free.
		if (WeaponsManager.instance.GetWeaponForZoneAndWeaponTypeAndMinAttributes(fix.zoneNeeded, fix.weaponTypeNeededPrimary, fix.minAttributes, true) != null) {
			// show the swap screen
			LoadGUI(GUIScreen.Swap, GUIScreen.MissionSelect);
			SwapWeapons s = swapRoot.GetComponent<SwapWeapons>();
			s.DoFixWeaponAttributes(fix);
		} else {
			// try to find our currGun that we own for the weapon type and zone
			List<Gun> ownedGuns = WeaponsManager.instance.GetWeaponsForZoneAndWeaponType(fix.zoneNeeded, fix.weaponTypeNeededPrimary, true);
			
			foreach(Gun gun in ownedGuns) {
				Debug.Log ("Considering " + gun.weaponName + " for upgrade");
				GunAttributes currAttributes = gun.GetAttributesWithUpgrades();
			
				List<GunUpgrade> avail = WeaponsManager.instance.GetAllPurchaseableUpgrades(gun);
				foreach(GunUpgrade next in avail) {
					GunAttributes newAttrs = currAttributes + next.upgradeEffect.attributesIncrease;
					Debug.Log ("Gun: " + gun.weaponName +"\nnew attrs: " + newAttrs + "\nattrs needed: " +  fix.minAttributes);
					// Only a single upgrade is considered here, so guns needing two or more
					// upgrades fall through to the later stages.
					if (newAttrs.CompareTo(fix.minAttributes) == 1) {
						Debug.Log ("Found a suitable upgrade to an existing gun!");
						LoadGUI(GUIScreen.Upgrade, GUIScreen.MissionSelect);
						UpgradeWeapon u = upgradeRoot.GetComponent<UpgradeWeapon>();
						u.Upgrade (gun, next);
						return;
					}
				}
			}
			// failing that, try to see if you own a weapon that can be upgraded eventually to meet the target
			Gun currGun = WeaponsManager.instance.GetPrimaryGun();
			// The equipped primary goes first so the player keeps the gun in hand when possible.
			if (IsUpgradeableToMinimum(fix, currGun)) {
				Debug.Log ("Found that our current weapon can be upgraded to meet the requirements eventually");
				GunUpgrade upg = GetUpgradeToMakeCloserToMin(fix, currGun);
				if (upg != null) {
					LoadGUI(GUIScreen.Upgrade, GUIScreen.MissionSelect);
					UpgradeWeapon u = upgradeRoot.GetComponent<UpgradeWeapon>();
					u.Upgrade (currGun, upg);
					return;
				}
			}
			
			foreach(Gun owned in ownedGuns) {
				if (IsUpgradeableToMinimum(fix, owned)) {
					Debug.Log ("Found that an owned weapon can be upgraded to meet the requirements eventually " + owned.weaponName);
					GunUpgrade upg = GetUpgradeToMakeCloserToMin(fix, owned);
					if (upg != null) {
						LoadGUI(GUIScreen.Upgrade, GUIScreen.MissionSelect);
						UpgradeWeapon u = upgradeRoot.GetComponent<UpgradeWeapon>();
						u.Upgrade (owned, upg);
						return;
					}
				}
			}
			// if we still haven't found any suitable guns, finally bring user to shop, and hope for the best.
			LoadGUI(GUIScreen.Weapons, GUIScreen.MissionSelect);
			WeaponShop ws = weaponsRoot.GetComponent<WeaponShop>();
			ws.DoFixWeaponAttributes(fix);
		}
	}	
			
	/// <summary>
	/// Both buttons set Time.timeScale back to 1; Quit also aborts the mission.
	/// </summary>
	public void ShowPauseScreen() {
		menusRoot.SetActive(true);
		ModalWindow.instance.ShowMessage("Paused", string.Empty, new ModalButton("Resume", () => {
			Time.timeScale = 1.0f;
		}), new ModalButton("Quit", () => {
			Time.timeScale = 1.0f;
			AbortMission();
		}));
	}
	
	public void ShowTapjoyOffers(Currency curr) {
		Debug.Log ("Showing tapjoy offers");
		// Only Cash and Gold map to an ID; any other currency passes null.
		string currId = null;
		if (curr == Currency.Cash) {
			currId = "YOUR_TAPJOY_CASH_CURRENCY_ID";
		} else if (curr == Currency.Gold) {
			currId = "YOUR_TAPJOY_APP_ID";
		}
		
		TapjoyPlugin.ShowOffersWithCurrencyID(currId, false);
	}
	
	/// <summary>
	/// Returns straight to mission select without the result screen and unloads the mission scene
	/// through CloseMission.
	/// </summary>
	private void AbortMission() {
		statusBarRoot.SetActive(true);
		missionSelectRoot.SetActive(true);
		currScreen = GUIScreen.MissionSelect;

		isGameActive = false;
		missionCompleteRoot.SetActive(false);
		menusRoot.SetActive(true);
		missionSelectRoot.SendMessage("Refresh");
		StartCoroutine(CloseMission());
	}
	
	/// <summary>
	/// Hides Result a frame later, then, if a mission scene exists, loads the empty level and
	/// destroys the scene root, waiting for the load.
	/// </summary>
	public IEnumerator CloseMission() {
		StartCoroutine(HideScreen(GUIScreen.Result));
		if (currSceneRoot != null) {
			AsyncOperation aso = Application.LoadLevelAsync("EmptyLevel");
			Destroy(currSceneRoot);
			yield return aso;
		}
	}
	
	public bool IsCheckingTJBalance() {
		return isCheckingTJBalance;	
	}
	
	private IEnumerator DoSyncTimeNow() {
		// With no network or a failed request, the previous timeDifference stays.
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			WWW www = new WWW(timeServerEndpoint);
			yield return www;
			
			if (www.error != null) {
				yield break;
			}
			
			if (www.text != null && www.text.Length > 5) {
				DateTime dt = Director.StringToDate(www.text);
				// Positive when the local clock is ahead of the server. Example: local 12:00:10
				// and server 12:00:00 give +10 seconds.
				timeDifference = DateTime.UtcNow - dt;
				Debug.Log ("Time difference is: " + timeDifference.TotalSeconds);
				yield break;
			}
		}
	}
	
	/* platform = empty, all, or a platform specific one */
	private void ProcessAnnouncements(List<AnnouncementVO> announcements) {
		// Announcements wait while a mission is running, before the tutorial ends, or while a
		// modal is open; the next news poll tries again.
		if (isGameActive || !GameStateManager.instance.IsTutorialFinished() || ModalWindow.instance.IsDisplayed()) return;
		
		foreach(AnnouncementVO a in announcements) {
			// Matches a null, empty, All or all platform, or the current Platform enum name.
			if (a.platform == null || a.platform.Equals(string.Empty) || a.platform.Equals("All") || a.platform.Equals("all") || a.platform.Equals(GetPlatform().ToString())) {
				if (!GameStateManager.instance.HasSeenAnnouncement(a.announcementID)) {
					
					ModalButton okButton = new ModalButton("OK", ()=> {});
					ModalButton cancelButton = null;
					
					if (a.button != null && a.button.Equals("coinstore") && currScreen != GUIScreen.CoinStore && CoinStore.instance.IsStoreInitialized()) {
						cancelButton = new ModalButton("Store", () => {
							LoadGUI(GUIScreen.CoinStore, currScreen);
						});
					}
					ModalWindow.instance.ShowMessage(a.headerText, a.messageText, okButton, cancelButton);
					GameStateManager.instance.SetSawAnnouncement(a.announcementID);
					// At most one unseen announcement is shown per call, and it is marked seen
					// right away, so each appears once.
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Each poll runs as its own coroutine, so a slow request does not push back the 1800 second
	/// schedule.
	/// </summary>
	private IEnumerator DoGetNews() {
		while(true) {
			StartCoroutine(DoGetNewsNow());
			yield return new WaitForSeconds(1800.0f);
		}
	}
	
	private IEnumerator DoGetNewsNow() {
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			WWW www = new WWW(newsServerEndpoint);
			yield return www;
			
			if (www.error != null) {
				yield break;
			}
			
			if (www.text != null && www.text.Length > 5) {
				Debug.Log ("Got news: " + www.text);
				// Sales are passed to the coin store whenever the response contains them, even
				// while announcements are being held back.
				NewsVO news = JsonReader.Deserialize<NewsVO>(www.text);
				
				if (news.announcements != null) {
					Debug.Log ("Got " + news.announcements.Count + " announcemnets");
					ProcessAnnouncements(news.announcements);
				}
				
				if (news.sales != null) {
					Debug.Log ("Got " + news.sales.Count + " sales");
					CoinStore.instance.SetSales(news.sales);
				}
			}
		}
	}
	
	/// <summary>
	/// Resyncs every 300 seconds, started independently of how long each request takes.
	/// </summary>
	private IEnumerator DoSyncTime() {
		while(true) {
			StartCoroutine(DoSyncTimeNow());
			yield return new WaitForSeconds(300.0f);
		}

	}
	
	public IEnumerator DoCheckTJBalance() {
		// The checking flag keeps the startup check and the offer-close checks from crediting the
		// same balance twice at once.
		if (!isCheckingTJBalance && Application.internetReachability != NetworkReachability.NotReachable) {
			Debug.Log ("Checking TJ Balance");
			isCheckingTJBalance = true;
			WWW balanceWWW = new WWW(tjBalanceEndpoint + "?snuid=" + SystemInfo.deviceUniqueIdentifier);
			yield return balanceWWW;
			
			TapjoyBalanceVO balanceVO = null;
			// A response of 10 characters or fewer, or an error, is taken as no balance and clears
			// the flag.
			if (balanceWWW.error == null && balanceWWW.text != null && balanceWWW.text.Length > 10) {
				string balanceStr = balanceWWW.text;
				balanceStr = balanceStr.Trim();
				Debug.Log ("Got balance: " + balanceStr);
				balanceVO = JsonReader.Deserialize<TapjoyBalanceVO>(balanceStr);
				bool noErrors = true;
				Debug.Log ("Cash: " + balanceVO.cash);
				Debug.Log ("Gold: " + balanceVO.gold);
				
				if (balanceVO != null) {
					if (balanceVO.cash > 0 || balanceVO.gold > 0) {
						// The balance is credited with XP multiplier 0, then the server balance is
						// reset so it is not credited again.
						GameStateManager.instance.ApplyReward(new MissionReward(balanceVO.gold, balanceVO.cash, 0), 0.0f);
						WWW balanceResetWWW = new WWW(tjBalanceEndpoint + "?snuid=" + SystemInfo.deviceUniqueIdentifier + "&reset=true");
						yield return balanceResetWWW;
						if (balanceResetWWW.error != null) {
							noErrors = false;
						}
					}
				}
				
				if (noErrors) {
					Debug.Log ("No errors!");
					isCheckingTJBalance = false;
					yield break;
				}
			} else {
				isCheckingTJBalance = false;
			}
		}
	}
	
	/// <summary>
	/// Resyncs the clock when the app resumes, since the device time may have changed while it was
	/// suspended.
	/// </summary>
	void OnApplicationPause(bool isPaused) {
		if (!isPaused) {
			StartCoroutine(DoSyncTimeNow());
		}
	}
}
