/*
 * Builds one category button per distinct upgrade category of a gun, then shows the next
 * purchasable upgrade of the selected category with a buy button from MenuDirector. Upgrade must
 * run first, because it sets the gun every other method reads. A successful purchase records the
 * upgrade in GameStateManager and reselects the same category, which refreshes every button and
 * shows the next level.
 */
using UnityEngine;
using System.Collections.Generic;

// The upgrade screen: a gun's upgrade categories, the next upgrade of the chosen one and its buy button.
public class UpgradeWeapon : MonoBehaviour {

	public static UpgradeWeapon instance;

	public UIGrid grid;
	public GameObject categoryButtonPrefab;
	public UILabel weaponNameLabel;
	public UILabel upgradeLabel;
	public GunStatsWindow statsWindow;
	public GameObject buyButtonHolder;

	List<UpgradeCategoryButton> buttons = new List<UpgradeCategoryButton>();
	Gun gun;
	GunUpgradeCategory selectedCategory;

	void Awake() {
		instance = this;
	}

	/* Shows the gun's categories; the upgrade's category is chosen, or else the first one not fully bought */
	public void Upgrade( Gun gun, GunUpgrade upgradeOrNull ) {
		this.gun = gun;
		weaponNameLabel.text = gun.weaponName;

		List<GunUpgradeCategory> categories = new List<GunUpgradeCategory>();
		foreach ( GunUpgrade gu in gun.GetAllAvailableUpgrades() ) {
			// Every upgrade of a category adds its category only once, so there is one button per
			// category.
			if ( !categories.Contains( gu.category ) ) categories.Add( gu.category );
		}
		categories.Sort();

		Utilities.DeleteAllChildrenNGUI( grid.gameObject );
		buttons.Clear();
		foreach ( GunUpgradeCategory cat in categories ) {
			UpgradeCategoryButton b = NGUITools.AddChild( grid.gameObject, categoryButtonPrefab ).GetComponent<UpgradeCategoryButton>();
			// Named after its category, so each button can be told apart.
			b.name = cat.ToString();
			b.SetCategory( gun, cat );
			GunUpgradeCategory clicked = cat;
			UIEventListener.Get( b.gameObject ).onClick += ( g ) => { SelectCategory( clicked ); };
			buttons.Add( b );
		}
		grid.Reposition();

		if ( upgradeOrNull != null ) {
			SelectCategory( upgradeOrNull.category );
			return;
		}
		foreach ( GunUpgradeCategory cat in categories ) {
			// Picks the first category that still has something to buy; if every category is fully
			// bought it falls back to the first one, and with no categories nothing is selected.
			if ( GetNextUpgrade( cat ) != null ) {
				SelectCategory( cat );
				return;
			}
		}
		if ( categories.Count > 0 ) SelectCategory( categories[0] );
	}

	GunUpgrade GetNextUpgrade( GunUpgradeCategory cat ) {
		// Returns the first purchasable upgrade of the category, in the order WeaponsManager lists
		// them; null means the category is fully bought.
		foreach ( GunUpgrade gu in WeaponsManager.instance.GetAllPurchaseableUpgrades( gun ) ) {
			if ( gu.category == cat ) return gu;
		}
		return null;
	}

	void SelectCategory( GunUpgradeCategory cat ) {
		selectedCategory = cat;
		foreach ( UpgradeCategoryButton b in buttons ) {
			// Every button is refreshed, not just the selected one, because a purchase changes the
			// gun's upgrade state.
			b.SetCategory( gun, b.GetCategory() );
			b.Activate( b.GetCategory() == cat );
		}

		GunUpgrade next = GetNextUpgrade( cat );
		statsWindow.SetStats( gun.baseAttributes, gun.GetAllAvailableUpgrades(), gun.GetUpgradesPurchased(), next );

		// The old buy button is removed before a new one is made, so only one buy button is ever
		// shown.
		Utilities.DeleteAllChildren( buyButtonHolder );
		if ( next == null ) {
			upgradeLabel.text = cat + ": Fully upgraded";
			return;
		}
		upgradeLabel.text = next.name + " (Level " + next.levelNum + ")";
		// next is captured, so the callback buys the upgrade that was shown, at whichever price
		// the button hands back.
		GameObject buy = MenuDirector.instance.GetBuyButton( next.price, "Upgrade", ( p ) => { BuyUpgrade( next, p ); } );
		buy.transform.parent = buyButtonHolder.transform;
		buy.transform.localPosition = Vector3.zero;
		buy.transform.localScale = Vector3.one;
	}

	void BuyUpgrade( GunUpgrade upgrade, SinglePrice price ) {
		// If the payment fails, nothing is recorded and the screen stays as it was.
		if ( WeaponShop.Pay( price, GUIScreen.Upgrade ) ) {
			GameStateManager.instance.AddUpgrade( gun, upgrade );
			Debug.Log( "Bought upgrade " + upgrade.GetUpgradeID() + " for " + gun.weaponName );
			SelectCategory( selectedCategory );
		}
	}
}
