using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton holding the gun prefabs the scene sets, one per gun, and every lookup over them.
/// Lookups go through the guns in Weapon's sort order (first zone, then price), so the first match
/// is the cheapest gun of the lowest zone.
/// </summary>
public class WeaponsManager : MonoBehaviour {

	public static WeaponsManager instance;

	public Gun[] guns;

	void Awake() {
		if (instance == null) {
			instance = this;
		}
	}

	// Prefabs never run their own Awake, so the upgrade prices are worked out here, once the scene
	// has set the guns.
	void Start() {
		foreach (Gun g in guns) {
			g.CalcUpgradePrices();
		}
	}

	public Gun[] GetAllWeapons() {
		return guns;
	}

	List<Gun> GetSortedGuns() {
		List<Gun> sorted = new List<Gun>(guns);
		sorted.Sort((a, b) => ((System.IComparable<Weapon>)a).CompareTo(b));
		return sorted;
	}

	bool IsOwned(Gun g) {
		return GameStateManager.instance.GetWeaponVOForWeapon(g) != null;
	}

	static bool IsValidForZone(Gun g, int zone) {
		return new List<int>(g.validZones).Contains(zone);
	}

	public Gun GetGunForID(string weaponID) {
		foreach (Gun g in guns) {
			if (g.weaponID == weaponID) {
				return g;
			}
		}
		return null;
	}

	/// <summary>
	/// Null for a null record, so an empty secondary slot gives no gun.
	/// </summary>
	public Weapon GetWeaponForVO(WeaponVO vo) {
		if (vo == null) {
			return null;
		}
		return GetGunForID(vo.weaponID);
	}

	public Gun GetPrimaryGun() {
		return (Gun)GetWeaponForVO(GameStateManager.instance.GetPrimaryWeapon());
	}

	public Gun GetSecondaryGun() {
		return (Gun)GetWeaponForVO(GameStateManager.instance.GetSecondaryWeapon());
	}

	// The first gun for the zone other than the primary, which the secondary slot can't take.
	public Gun GetWeaponForZone(int zone, bool ownedOnly) {
		foreach (Gun g in GetSortedGuns()) {
			if (g != GetPrimaryGun() && IsValidForZone(g, zone) && (!ownedOnly || IsOwned(g))) {
				return g;
			}
		}
		return null;
	}

	public List<Gun> GetWeaponsForZoneAndWeaponType(int zone, WeaponType type, bool ownedOnly) {
		List<Gun> ret = new List<Gun>();
		foreach (Gun g in GetSortedGuns()) {
			if (g.weaponType == type && IsValidForZone(g, zone) && (!ownedOnly || IsOwned(g))) {
				ret.Add(g);
			}
		}
		return ret;
	}

	public Gun GetWeaponForZoneAndWeaponType(int zone, WeaponType type, bool ownedOnly) {
		List<Gun> found = GetWeaponsForZoneAndWeaponType(zone, type, ownedOnly);
		if (found.Count == 0) {
			return null;
		}
		return found[0];
	}

	/// <summary>
	/// The first gun whose attributes with its bought upgrades are at least minAttrs on every stat
	/// (GunAttributes.CompareTo gives 1).
	/// </summary>
	public Gun GetWeaponForZoneAndWeaponTypeAndMinAttributes(int zone, WeaponType type, GunAttributes minAttrs, bool ownedOnly) {
		foreach (Gun g in GetWeaponsForZoneAndWeaponType(zone, type, ownedOnly)) {
			if (g.GetAttributesWithUpgrades().CompareTo(minAttrs) == 1) {
				return g;
			}
		}
		return null;
	}

	/// <summary>
	/// The lowest level not yet bought in each category, in category order.
	/// </summary>
	public List<GunUpgrade> GetAllPurchaseableUpgrades(Gun gun) {
		List<GunUpgrade> all = new List<GunUpgrade>(gun.GetAllAvailableUpgrades());
		all.Sort();
		List<GunUpgrade> owned = gun.GetUpgradesPurchased();
		List<GunUpgrade> ret = new List<GunUpgrade>();
		List<GunUpgradeCategory> done = new List<GunUpgradeCategory>();
		foreach (GunUpgrade gu in all) {
			if (!owned.Contains(gu) && !done.Contains(gu.category)) {
				ret.Add(gu);
				done.Add(gu.category);
			}
		}
		return ret;
	}

	public List<GunUpgrade> GetGunUpgradesForCategory(Gun gun, GunUpgradeCategory cat) {
		List<GunUpgrade> ret = new List<GunUpgrade>();
		foreach (GunUpgrade gu in gun.GetAllAvailableUpgrades()) {
			if (gu.category == cat) {
				ret.Add(gu);
			}
		}
		ret.Sort();
		return ret;
	}

	public List<GunUpgrade> GetOwnedGunUpgradesForCategory(Gun gun, GunUpgradeCategory cat) {
		List<GunUpgrade> owned = gun.GetUpgradesPurchased();
		List<GunUpgrade> ret = new List<GunUpgrade>();
		foreach (GunUpgrade gu in GetGunUpgradesForCategory(gun, cat)) {
			if (owned.Contains(gu)) {
				ret.Add(gu);
			}
		}
		return ret;
	}

	/// <summary>
	/// Share of the gun's upgrades bought, 0..1; 1 means nothing is left to buy.
	/// </summary>
	public float CalcUpgradeProgress(Gun gun) {
		List<GunUpgrade> all = gun.GetAllAvailableUpgrades();
		List<GunUpgrade> owned = gun.GetUpgradesPurchased();
		int numOwned = 0;
		foreach (GunUpgrade gu in all) {
			if (owned.Contains(gu)) {
				numOwned++;
			}
		}
		return (float)numOwned / all.Count;
	}

	/// <summary>
	/// The clips to play in turn for a reload sound; empty when the gun has no such clip.
	/// </summary>
	public AudioClip[] GetSoundForGun(GunSound sound, Gun gun) {
		AudioClip clip = sound == GunSound.FullReload ? gun.fullReloadSound : gun.betweenShotSound;
		if (clip == null) {
			return new AudioClip[0];
		}
		return new AudioClip[] { clip };
	}
}
