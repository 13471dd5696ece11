/*
 * Drives the lobby screen, which shows the equipped primary and secondary guns on two swipeable
 * pages and sends button clicks to other menu screens. Start wires every button to a click
 * handler, sets up the two pages, then calls Refresh. Refresh rebuilds both gun displays from the
 * weapons saved in GameStateManager; it is public, and ClickedUnequipSecondary calls it after
 * changing the loadout. Update polls the coin store each frame to show or hide its button.
 */
using UnityEngine;

public class Lobby : MonoBehaviour {

	public GameObject playButton;
	public GameObject weaponsShopButton;
	public GameObject moneyStoreButton;
	public GameObject specialsButton;

	public GameObject upgradeButtonPrimary;
	public GameObject swapButtonPrimary;
	public GameObject secondaryButton;
	public GameObject primaryButton;

	public GameObject upgradeButtonSecondary;
	public GameObject swapButtonSecondary;
	public GameObject unequipSecondaryButton;
	public GameObject primaryRoot;
	public GameObject secondaryRoot;
	public Transform stretched;

	public UIPagedView pagedView;

	public UILabel weaponNameTextPrimary;
	public UILabel weaponNameTextSecondary;
	public UILabel weaponZonePrimary;
	public UILabel weaponZoneSecondary;
	public UILabel swapButtonTextPrimary;
	public UILabel swapButtonTextSecondary;
	public UILabel headingText;
	public GameObject weaponDisplaySpotPrimary;
	public GameObject weaponDisplaySpotSecondary;

	public UISlider gunProgressPrimary;
	public UISlider gunProgressSecondary;

	/// <summary>
	/// Set by Refresh from the saved loadout; secondaryGun is null when no secondary is equipped.
	/// </summary>
	public Gun primaryGun;
	public Gun secondaryGun;
	public Gun showingGun;

	public GunStatsWindow gunStatsWindowPrimary;
	public GunStatsWindow gunStatsWindowSecondary;

	public GameObject dot1;
	public GameObject dot2;

	void Start() {
		UIEventListener.Get(playButton).onClick += ClickedPlay;
		UIEventListener.Get(weaponsShopButton).onClick += ClickedWeaponsStore;
		UIEventListener.Get(moneyStoreButton).onClick += ClickedMoneyStore;

		UIEventListener.Get(upgradeButtonPrimary).onClick += ClickedUpgradePrimary;
		UIEventListener.Get(swapButtonPrimary).onClick += ClickedSwapPrimary;

		UIEventListener.Get(upgradeButtonSecondary).onClick += ClickedUpgradeSecondary;
		UIEventListener.Get(swapButtonSecondary).onClick += ClickedSwapSecondary;
		UIEventListener.Get(unequipSecondaryButton).onClick += ClickedUnequipSecondary;

		UIEventListener.Get(primaryButton).onClick += ClickedPrimary;
		UIEventListener.Get(secondaryButton).onClick += ClickedSecondary;

		pagedView.TotalPages = 2; // Two pages

		// Move the second page to the right.
		Vector3 stretchedPos = secondaryRoot.transform.localPosition;
		// Offsets the secondary root by the x scale of the stretched transform, placing page two
		// that far to the right of page one before the first Refresh.
		stretchedPos.x += stretched.localScale.x;
		secondaryRoot.transform.localPosition = stretchedPos;

		dot1.SetActive( false );
		dot2.SetActive( false );

		Refresh();
	}

	public void Refresh() {

		Debug.Log( "Refreshing lobby" );

		// Old display models are removed first; without this, each Refresh would add another model
		// beside the previous one.
		Utilities.DeleteAllChildren( weaponDisplaySpotPrimary );
		Utilities.DeleteAllChildren( weaponDisplaySpotSecondary );

		// The result is cast to Gun; ShowSecondaryWeapon handles a null secondary.
		primaryGun = (Gun)WeaponsManager.instance.GetWeaponForVO( GameStateManager.instance.GetPrimaryWeapon() );
	    secondaryGun = (Gun)WeaponsManager.instance.GetWeaponForVO( GameStateManager.instance.GetSecondaryWeapon() );

		ShowPrimaryWeapon();
		ShowSecondaryWeapon();
	}

	void ShowPrimaryWeapon() {
		// Instantiates the gun's display prefab under the display spot, copies the prefab's local
		// position and rotation, then applies the new object's layer to all of its children.
		GameObject weaponInDisplay = NGUITools.AddChild( weaponDisplaySpotPrimary, primaryGun.shopDisplayPrefab );
		weaponInDisplay.transform.localPosition = primaryGun.shopDisplayPrefab.transform.localPosition;
		weaponInDisplay.transform.localRotation = primaryGun.shopDisplayPrefab.transform.localRotation;
		Utilities.SetAllLayers( weaponInDisplay, weaponInDisplay.layer );

		weaponNameTextPrimary.text = primaryGun.weaponName;

		int[] zones = primaryGun.validZones;
		// Only the first and last entries are shown, so zones {2, 3, 4} read "Zones 2-4"; a null
		// or empty array leaves the label's earlier text.
		if ( zones != null && zones.Length == 1 )
			weaponZonePrimary.text = "Zone " + zones[0];
		else if ( zones != null && zones.Length > 1 ) {
			weaponZonePrimary.text = "Zones " + zones[0] + "-" + zones[zones.Length-1];
		}

		gunProgressPrimary.gameObject.SetActive( true );
		gunProgressPrimary.value = WeaponsManager.instance.CalcUpgradeProgress( primaryGun );

		swapButtonTextPrimary.text = "SWAP";

		// Is there an upgrade available for this weapon?
		if ( gunProgressPrimary.value > 0.999f ) {
			upgradeButtonPrimary.SetActive( false );
		} else {
			upgradeButtonPrimary.SetActive( true );
		}

		gunStatsWindowPrimary.gameObject.SetActive( true );
		gunStatsWindowPrimary.SetStats( primaryGun.baseAttributes, 
			primaryGun.GetAllAvailableUpgrades(), primaryGun.GetUpgradesPurchased(), null );
	}

	void ShowSecondaryWeapon() {
		// With no secondary, the button text depends on whether more than one weapon is owned:
		// "Choose" if so, "Buy" if not; the click handler makes the same count check to pick its
		// screen.
		if ( secondaryGun == null ) {
			gunStatsWindowSecondary.gameObject.SetActive( false );
			unequipSecondaryButton.SetActive( false );

			if ( GameStateManager.instance.GetAllOwnedWeapons().Count > 1 ) {
				swapButtonTextSecondary.text = "Choose";
				upgradeButtonSecondary.SetActive( false );
				weaponNameTextSecondary.text = "No Weapon Selected";
				weaponZoneSecondary.text = string.Empty;
				gunProgressSecondary.gameObject.SetActive( false );
			} else {
				swapButtonTextSecondary.text = "Buy";
				upgradeButtonSecondary.SetActive( false );
				weaponNameTextSecondary.text = "No Weapon Selected";
				weaponZoneSecondary.text = string.Empty;
				gunProgressSecondary.gameObject.SetActive( false );
			}

			return;
		} else {
			unequipSecondaryButton.SetActive( true );
		}

		GameObject weaponInDisplay = NGUITools.AddChild( weaponDisplaySpotSecondary, secondaryGun.shopDisplayPrefab );
		weaponInDisplay.transform.localPosition = secondaryGun.shopDisplayPrefab.transform.localPosition;
		weaponInDisplay.transform.localRotation = secondaryGun.shopDisplayPrefab.transform.localRotation;
		Utilities.SetAllLayers( weaponInDisplay, weaponInDisplay.layer );

		weaponNameTextSecondary.text = secondaryGun.weaponName;

		int[] zones = secondaryGun.validZones;
		if ( zones != null && zones.Length == 1 )
			weaponZoneSecondary.text = "Zone " + zones[0];
		else if ( zones != null && zones.Length > 1 ) {
			weaponZoneSecondary.text = "Zones " + zones[0] + "-" + zones[zones.Length-1];
		}
		
		gunProgressSecondary.gameObject.SetActive( true );
		gunProgressSecondary.value = WeaponsManager.instance.CalcUpgradeProgress( secondaryGun );
		
		swapButtonTextSecondary.text = "SWAP";
	
		// Is there an upgrade available for this weapon?
		if ( gunProgressSecondary.value > 0.999f ) {
			upgradeButtonSecondary.SetActive( false );
		} else {
			upgradeButtonSecondary.SetActive( true );
		}
		
		gunStatsWindowSecondary.gameObject.SetActive( true );
		gunStatsWindowSecondary.SetStats( secondaryGun.baseAttributes, 
			secondaryGun.GetAllAvailableUpgrades(), secondaryGun.GetUpgradesPurchased(), null );
	}

	/// <summary>
	/// Page indexes match the two pages set up in Start.
	/// </summary>
	void ClickedPrimary( GameObject g ) {
		pagedView.gotoPage( 0 );
	}

	void ClickedSecondary( GameObject g ) {
		pagedView.gotoPage( 1 );
	}

	void ClickedPlay( GameObject g ) {
		MenuDirector.instance.LoadGUI( GUIScreen.MissionSelect, GUIScreen.Lobby );
	}

	void ClickedWeaponsStore( GameObject g ) {
		MenuDirector.instance.LoadGUI( GUIScreen.Weapons, GUIScreen.Lobby );
	}

	void ClickedMoneyStore( GameObject g ) {
		MenuDirector.instance.LoadGUI( GUIScreen.CoinStore, GUIScreen.Lobby );
	}

	void ClickedSwapPrimary( GameObject g ) {
		// With more than one owned weapon the swap screen opens at its category view; otherwise
		// the weapons store opens instead.
		if ( GameStateManager.instance.GetAllOwnedWeapons().Count > 1 ) {
			MenuDirector.instance.LoadGUI( GUIScreen.Swap, GUIScreen.Lobby );
			// The flag is true from the primary handler and false from the secondary one.
			SwapWeapons.instance.LoadScreen( WeaponShopScreen.ChooseCategory, true );
		} else {
			MenuDirector.instance.LoadGUI( GUIScreen.Weapons, GUIScreen.Lobby );
		}
	}

	void ClickedUpgradePrimary( GameObject g ) {
		// The upgrade screen is loaded first, then its singleton is given the gun to work on.
		MenuDirector.instance.LoadGUI( GUIScreen.Upgrade, GUIScreen.Lobby );
		UpgradeWeapon.instance.Upgrade( primaryGun, null );
	}

	void ClickedSwapSecondary( GameObject g ) {
		if ( GameStateManager.instance.GetAllOwnedWeapons().Count > 1 ) {
			MenuDirector.instance.LoadGUI( GUIScreen.Swap, GUIScreen.Lobby );
			SwapWeapons.instance.LoadScreen( WeaponShopScreen.ChooseCategory, false );
		} else {
			MenuDirector.instance.LoadGUI( GUIScreen.Weapons, GUIScreen.Lobby );
		}
	}

	void ClickedUpgradeSecondary( GameObject g ) {
		MenuDirector.instance.LoadGUI( GUIScreen.Upgrade, GUIScreen.Lobby );
		// The secondary upgrade button is hidden while secondaryGun is null, so this handler is
		// reached with an equipped gun.
		UpgradeWeapon.instance.Upgrade( secondaryGun, null );
	}

	void ClickedUnequipSecondary( GameObject g ) {
		// Clears the saved secondary and rebuilds the lobby at once so the display matches the
		// loadout.
		GameStateManager.instance.SetSecondaryWeapon( null );
		Refresh();
	}

	// Update is called once per frame
	void Update () {
		// Checked every frame, so the money store button appears as soon as the store reports it
		// is initialized.
		if ( CoinStore.instance.IsStoreInitialized() ) {
			moneyStoreButton.SetActive( true );
		} else {
			moneyStoreButton.SetActive( false );
		}
	}
}
