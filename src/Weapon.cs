/*
 * Declares the weapon categories and the abstract base for weapon scripts, holding shop data and
 * sorting weapons by first valid zone, then price.
 */
using UnityEngine;

public enum WeaponType{
	Handgun,
	SMG,
	Shotgun,
	AssaultRifle,
	Rifle,
	Sniper
}

public abstract class Weapon : MonoBehaviour, System.IComparable< Weapon  >{
	public GameObject shopDisplayPrefab;
	public WeaponType weaponType;
	public string weaponName;
	public string weaponID;
	public Price price;

	public abstract float GetPower();
	public abstract void SelectInWeaponShop();

	/// <summary>
	/// Both casts throw unless both weapons are Gun, and validZones must be non-empty.
	/// </summary>
	int System.IComparable<Weapon>.CompareTo( Weapon w ){
		Gun og = (Gun) w;
		Gun g = (Gun) this;
		if(g.validZones[0] == og.validZones[0]){
			return this.price.CompareTo(w.price);
		}
		else{
			return g.validZones[0].CompareTo(og.validZones[0]);
		}
	}
	
	public string GetWeaponID(){
		return weaponID;
	}
}
