/*
 * Shows one upgrade category of a gun. SetCategory stores the gun and category, labels the button,
 * shows the owned upgrade count as a level and fills the slider by the share owned. Activate
 * darkens the background when selected.
 */
using UnityEngine;

public class UpgradeCategoryButton : MonoBehaviour 
{
	GunUpgradeCategory category;
	
	Gun gun;

	public UISprite buttonBG;
	
	public UILabel buttonText;
	
	public UISlider upgradeProgress;
	
	public UILabel levelNum;
	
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
	
	public void SetCategory( Gun g, GunUpgradeCategory cat )
	{
		gun = g;
		category = cat;
		
		buttonText.text = cat.ToString();
		
		float totalCategoryUpgrades = WeaponsManager.instance.GetGunUpgradesForCategory( g, cat ).Count;
		
		float numOwned = WeaponsManager.instance.GetOwnedGunUpgradesForCategory( g, cat ).Count;
		
		levelNum.text = "Level "+numOwned.ToString("n0");
		
		// Both counts are floats, so the share is not truncated: 2 owned of 5 gives 0.4.
		upgradeProgress.value = numOwned/totalCategoryUpgrades;
	}
	
	public GunUpgradeCategory GetCategory()
	{
		return category;
	}
}
