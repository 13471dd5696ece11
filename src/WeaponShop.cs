/*
 * Shows every weapon as a grid button, built once in Weapon sort order, and for the selected gun
 * its name, zones, stats, a copy of its shop model and, while GameStateManager has no WeaponVO for
 * it, a buy button. Refresh and SelectWeapon each call BuildButtons first, so either may run
 * first. Buying runs Pay, records the gun and refreshes. The DoFix methods pick a gun for an
 * EquipmentFix and send the next Back to mission select.
 */
using UnityEngine;
using System.Collections.Generic;

// The weapons shop: every weapon as a WeaponButton, the chosen one's stats and its buy button.
public class WeaponShop : MonoBehaviour {

	public static WeaponShop instance;

	public UIGrid grid;
	public GameObject weaponButtonPrefab;
	public UILabel weaponNameLabel;
	public UILabel weaponZonesLabel;
	public GunStatsWindow statsWindow;
	public GameObject buyButtonHolder;
	public GameObject weaponDisplaySpot;

	List<WeaponButton> buttons = new List<WeaponButton>();
	Gun selectedGun;
	GUIScreen backScreen = GUIScreen.Lobby;

	void Awake() {
		instance = this;
	}

	void BuildButtons() {
		// Only the first call builds; later calls keep the existing buttons.
		if ( buttons.Count > 0 ) return;

		List<Weapon> weapons = new List<Weapon>( WeaponsManager.instance.GetAllWeapons() );
		weapons.Sort();
		foreach ( Weapon w in weapons ) {
			WeaponButton b = NGUITools.AddChild( grid.gameObject, weaponButtonPrefab ).GetComponent<WeaponButton>();
			// Named after its gun, so each button can be told apart.
			b.name = w.weaponID;
			b.SetWeapon( w );
			// A local declared inside the loop, so each click handler selects its own weapon under
			// any C# foreach capture rule.
			Weapon clicked = w;
			UIEventListener.Get( b.gameObject ).onClick += ( g ) => { clicked.SelectInWeaponShop(); };
			buttons.Add( b );
		}
		grid.Reposition();
	}

	public void Refresh() {
		BuildButtons();
		foreach ( WeaponButton b in buttons ) {
			b.SetWeapon( b.GetWeapon() );
		}
		if ( selectedGun == null ) {
			// With nothing chosen yet, the first button's weapon is taken; this needs at least one
			// button, and that weapon must be a Gun.
			selectedGun = (Gun)buttons[0].GetWeapon();
		}
		SelectWeapon( selectedGun );
	}

	public void SelectWeapon( Gun gun ) {
		BuildButtons();
		selectedGun = gun;
		foreach ( WeaponButton b in buttons ) {
			b.Activate( b.GetWeapon() == gun );
		}

		weaponNameLabel.text = gun.weaponName;
		weaponZonesLabel.text = GetZonesText( gun );
		statsWindow.SetStats( gun.baseAttributes, gun.GetAllAvailableUpgrades(), gun.GetUpgradesPurchased(), null );

		Utilities.DeleteAllChildren( weaponDisplaySpot );
		GameObject model = NGUITools.AddChild( weaponDisplaySpot, gun.shopDisplayPrefab );
		// The prefab's local pose is copied so the model sits as authored relative to the display
		// spot.
		model.transform.localPosition = gun.shopDisplayPrefab.transform.localPosition;
		model.transform.localRotation = gun.shopDisplayPrefab.transform.localRotation;
		Utilities.SetAllLayers( model, model.layer );

		Utilities.DeleteAllChildren( buyButtonHolder );
		// The previous buy button is always removed; a new one appears only for a gun with no
		// WeaponVO, so owned guns show none.
		if ( GameStateManager.instance.GetWeaponVOForWeapon( gun ) == null ) {
			GameObject buy = MenuDirector.instance.GetBuyButton( gun.price, "Buy", ( p ) => { BuyWeapon( gun, p ); } );
			buy.transform.parent = buyButtonHolder.transform;
			buy.transform.localPosition = Vector3.zero;
			buy.transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Only the first and last entries are read: {1} gives "Zone 1", {1, 2, 3} gives "Zones 1-3";
	/// an empty array throws.
	/// </summary>
	public static string GetZonesText( Gun gun ) {
		int[] zones = gun.validZones;
		if ( zones.Length == 1 ) return "Zone " + zones[0];
		return "Zones " + zones[0] + "-" + zones[zones.Length-1];
	}

	/* Takes the price from the player's money; with too little, offers the coin store for the shortfall */
	public static bool Pay( SinglePrice price, GUIScreen screen ) {
		if ( GameStateManager.instance.SpendMoney( price ) ) {
			return true;
		}
		int have = ( price.currency == Currency.Cash ) ? GameStateManager.instance.GetCash() : GameStateManager.instance.GetGold();
		// Example: a 40 gold price with 25 gold held asks the coin store for 15 gold.
		ModalWindow.instance.SuggestCoinPurchase( price.currency, price.val - have, screen );
		return false;
	}

	void BuyWeapon( Gun gun, SinglePrice price ) {
		if ( Pay( price, GUIScreen.Weapons ) ) {
			GameStateManager.instance.AddWeapon( gun );
			Debug.Log( "Bought " + gun.weaponName );
			// With the WeaponVO now recorded, the reselected gun shows no buy button.
			Refresh();
		}
	}

	public void ClickedBack() {
		GUIScreen to = backScreen;
		// Reset on use, so a fix's redirect to mission select lasts for one Back only.
		backScreen = GUIScreen.Lobby;
		MenuDirector.instance.LoadGUI( to, GUIScreen.Weapons );
	}

	void SelectFix( Gun gun ) {
		// Set even when no gun was found, so Back still returns to mission select while the shop
		// keeps its current gun.
		backScreen = GUIScreen.MissionSelect;
		if ( gun != null ) {
			SelectWeapon( gun );
		}
	}

	public void DoFixZonePrimary( EquipmentFix fix ) {
		SelectFix( WeaponsManager.instance.GetWeaponForZoneAndWeaponType( fix.zoneNeeded, fix.weaponTypeNeededPrimary, false ) );
	}

	public void DoFixZoneSecondary( EquipmentFix fix ) {
		SelectFix( WeaponsManager.instance.GetWeaponForZone( fix.zoneNeeded, false ) );
	}

	public void DoFixWeaponTypePrimary( EquipmentFix fix ) {
		SelectFix( WeaponsManager.instance.GetWeaponForZoneAndWeaponType( fix.zoneNeeded, fix.weaponTypeNeededPrimary, false ) );
	}

	public void DoFixWeaponAttributes( EquipmentFix fix ) {
		Gun gun = WeaponsManager.instance.GetWeaponForZoneAndWeaponTypeAndMinAttributes( fix.zoneNeeded, fix.weaponTypeNeededPrimary, fix.minAttributes, false );
		// No gun meets minAttributes, so fall back to any gun of the zone and type.
		if ( gun == null ) {
			gun = WeaponsManager.instance.GetWeaponForZoneAndWeaponType( fix.zoneNeeded, fix.weaponTypeNeededPrimary, false );
		}
		SelectFix( gun );
	}
}
