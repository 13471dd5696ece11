/*
 * Fills the swap screen's grid with one button per owned weapon for the chosen slot, selects one,
 * and writes the choice through GameStateManager when Equip is clicked. LoadScreen must run before
 * anything is selected. SelectWeapon updates the buttons, labels, stats and 3D model together.
 * ClickedEquip returns to backScreen, which is the lobby unless a fix set it to mission select.
 * Each DoFix method opens the screen with the weapon WeaponsManager suggests for the EquipmentFix
 * already selected.
 */
using UnityEngine;
using System.Collections.Generic;

// The swap screen: the owned weapons to equip in the primary or the secondary slot.
public class SwapWeapons : MonoBehaviour {

	public static SwapWeapons instance;

	public UIGrid grid;
	public GameObject weaponButtonPrefab;
	public UILabel headingLabel;
	public UILabel weaponNameLabel;
	public UILabel weaponZonesLabel;
	public GunStatsWindow statsWindow;
	public GameObject weaponDisplaySpot;
	public GameObject equipButton;

	List<WeaponButton> buttons = new List<WeaponButton>();
	bool isPrimary;
	Gun selectedGun;
	/// <summary>
	/// Reset to Lobby after every return, so only the fix path that sets it leads back to mission
	/// select.
	/// </summary>
	GUIScreen backScreen = GUIScreen.Lobby;

	void Awake() {
		instance = this;
	}

	void Start() {
		UIEventListener.Get( equipButton ).onClick += ClickedEquip;
	}

	Gun GetEquipped( bool primary ) {
		return primary ? WeaponsManager.instance.GetPrimaryGun() : WeaponsManager.instance.GetSecondaryGun();
	}

	/* Lists the owned weapons for the slot; the primary is not offered as a secondary */
	public void LoadScreen( WeaponShopScreen screen, bool isPrimary ) {
		this.isPrimary = isPrimary;
		backScreen = GUIScreen.Lobby;
		headingLabel.text = isPrimary ? "Choose Primary Weapon" : "Choose Secondary Weapon";

		Utilities.DeleteAllChildrenNGUI( grid.gameObject );
		buttons.Clear();

		Gun primary = WeaponsManager.instance.GetPrimaryGun();
		List<Weapon> owned = new List<Weapon>();
		foreach ( WeaponVO vo in GameStateManager.instance.GetAllOwnedWeapons() ) {
			Weapon w = WeaponsManager.instance.GetWeaponForVO( vo );
			// Weapons that WeaponsManager cannot resolve are skipped.
			if ( w != null && ( isPrimary || w != primary ) ) owned.Add( w );
		}
		owned.Sort();

		foreach ( Weapon w in owned ) {
			WeaponButton b = NGUITools.AddChild( grid.gameObject, weaponButtonPrefab ).GetComponent<WeaponButton>();
			// Named after its gun, so each button can be told apart.
			b.name = w.weaponID;
			b.SetWeapon( w );
			Gun clicked = (Gun)w;
			// clicked is a new variable on each pass, so every button's handler selects its own
			// gun.
			UIEventListener.Get( b.gameObject ).onClick += ( g ) => { SelectWeapon( clicked ); };
			buttons.Add( b );
		}
		grid.Reposition();

		Gun equipped = GetEquipped( isPrimary );
		// With nothing equipped, the first listed weapon is shown; with no buttons at all, null is
		// passed on and the screen shows "No Weapon Selected".
		if ( equipped == null && buttons.Count > 0 ) {
			equipped = (Gun)buttons[0].GetWeapon();
		}
		SelectWeapon( equipped );
	}

	void SelectWeapon( Gun gun ) {
		selectedGun = gun;
		foreach ( WeaponButton b in buttons ) {
			b.Activate( b.GetWeapon() == gun );
		}
		Utilities.DeleteAllChildren( weaponDisplaySpot );
		statsWindow.gameObject.SetActive( gun != null );
		if ( gun == null ) {
			weaponNameLabel.text = "No Weapon Selected";
			weaponZonesLabel.text = string.Empty;
			equipButton.SetActive( false );
			return;
		}

		weaponNameLabel.text = gun.weaponName;
		weaponZonesLabel.text = WeaponShop.GetZonesText( gun );
		statsWindow.SetStats( gun.baseAttributes, gun.GetAllAvailableUpgrades(), gun.GetUpgradesPurchased(), null );

		GameObject model = NGUITools.AddChild( weaponDisplaySpot, gun.shopDisplayPrefab );
		model.transform.localPosition = gun.shopDisplayPrefab.transform.localPosition;
		model.transform.localRotation = gun.shopDisplayPrefab.transform.localRotation;
		// Every child of the clone is given the clone's own layer.
		Utilities.SetAllLayers( model, model.layer );

		// Only a weapon not already in this slot can be equipped.
		equipButton.SetActive( gun != GetEquipped( isPrimary ) );
	}

	/* Equipping the secondary as primary swaps the two */
	void ClickedEquip( GameObject g ) {
		WeaponVO vo = GameStateManager.instance.GetWeaponVOForWeapon( selectedGun );
		if ( isPrimary ) {
			Gun oldPrimary = WeaponsManager.instance.GetPrimaryGun();
			// When the current secondary becomes primary, the old primary moves into the secondary
			// slot before the primary is set.
			if ( selectedGun == WeaponsManager.instance.GetSecondaryGun() ) {
				GameStateManager.instance.SetSecondaryWeapon( GameStateManager.instance.GetWeaponVOForWeapon( oldPrimary ) );
			}
			GameStateManager.instance.SetPrimaryWeapon( vo );
		} else {
			GameStateManager.instance.SetSecondaryWeapon( vo );
		}
		Debug.Log( "Equipped " + selectedGun.weaponName + ( isPrimary ? " as primary" : " as secondary" ) );
		ClickedBack();
	}

	public void ClickedBack() {
		GUIScreen to = backScreen;
		backScreen = GUIScreen.Lobby;
		MenuDirector.instance.LoadGUI( to, GUIScreen.Swap );
	}

	void SelectFix( bool primary, Gun gun ) {
		// LoadScreen resets backScreen to Lobby, so mission select has to be set after it; a null
		// gun keeps LoadScreen's default selection.
		LoadScreen( WeaponShopScreen.ChooseCategory, primary );
		backScreen = GUIScreen.MissionSelect;
		if ( gun != null ) {
			SelectWeapon( gun );
		}
	}

	public void DoFixZonePrimary( EquipmentFix fix ) {
		SelectFix( true, WeaponsManager.instance.GetWeaponForZoneAndWeaponType( fix.zoneNeeded, fix.weaponTypeNeededPrimary, true ) );
	}

	/* The primary is valid for the zone already; pick another owned weapon that is */
	public void DoFixZoneSecondary( EquipmentFix fix ) {
		SelectFix( false, WeaponsManager.instance.GetWeaponForZone( fix.zoneNeeded, true ) );
	}

	public void DoFixWeaponTypePrimary( EquipmentFix fix ) {
		SelectFix( true, WeaponsManager.instance.GetWeaponForZoneAndWeaponType( fix.zoneNeeded, fix.weaponTypeNeededPrimary, true ) );
	}

	public void DoFixWeaponAttributes( EquipmentFix fix ) {
		SelectFix( true, WeaponsManager.instance.GetWeaponForZoneAndWeaponTypeAndMinAttributes( fix.zoneNeeded, fix.weaponTypeNeededPrimary, fix.minAttributes, true ) );
	}
}
