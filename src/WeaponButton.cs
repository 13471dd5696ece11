/*
 * Shows one weapon. SetWeapon names the button, lists its zones and shows the owned marker only
 * when game state holds a record for the weapon.
 */
using UnityEngine;

public class WeaponButton : MonoBehaviour 
{
	public UISprite buttonBG;
	
	public UILabel buttonText;
	
	Weapon weapon;

	public UILabel zonesText;
	
	public void Activate( bool act )
	{
		if ( act == true )
		{	
			buttonBG.color = Color.Lerp( Color.white, Color.gray, 0.6f );
		}
		else
		{
			buttonBG.color = Color.white;
		}
	}
	
	public void SetWeapon( Weapon w )
	{
		weapon = w;
		
		buttonText.text = w.weaponName;
		
		// The weapon must be a Gun for this cast.
		int[] validZones = ((Gun)w).validZones;

		if ( validZones != null && validZones.Length == 1 ) 
		{
			zonesText.text = "Zone "+validZones[0];
		}
		else if ( validZones != null && validZones.Length > 1 )
		{
			// Shows the first and last zones as a range, so {2,3,4} gives "Zones 2-4". With a null
			// or empty array, the label keeps its earlier text.
			zonesText.text = "Zones "+validZones[0]+"-"+validZones[validZones.Length-1];
		} 
		
		//activate the owned sprite accordingly
		if ( GameStateManager.instance.GetWeaponVOForWeapon ( w ) == null )
		{
			ownedGO.SetActive( false );
		}
		else
		{
			ownedGO.SetActive ( true );
		}
	}
	
	public GameObject ownedGO;
	public Weapon GetWeapon()
	{
		return weapon;
	}

}
