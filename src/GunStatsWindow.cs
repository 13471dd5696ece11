using UnityEngine;
using System.Collections.Generic;

public class GunStatsWindow : MonoBehaviour 
{
	public UILabel capacity;
	public UILabel fireTime;
	public UILabel nightVision;
	public UILabel power;
	public UILabel reload;
	public UILabel stability;
	public UILabel maxZoom;
	public UILabel maxPower;
	public UILabel loudness;
	public UILabel recoil;

	void Start()
	{
	}
	
	/// <summary>
	/// Shows base attributes plus every purchased upgrade, then appends the potential upgrade's
	/// change as NGUI colour markup. upgradesAvailable must not be null, unlike the optional lists.
	/// </summary>
	public void SetStats( GunAttributes attrs, List<GunUpgrade> upgradesAvailable, List<GunUpgrade> upgradesPurchased = null, GunUpgrade potentialUpgrade = null )
	{
		// Works on a copy so that adding upgrades never alters the caller's attrs.
		GunAttributes adjustedAttributes = new GunAttributes(attrs.power, attrs.stability, attrs.maxZoom, attrs.reloadTime, attrs.fireTime, attrs.capacity, attrs.nightVisionTime, attrs.loudness, attrs.recoil);
		
		if ( upgradesPurchased != null )
		{
			foreach( GunUpgrade upg in upgradesPurchased )
			{
				adjustedAttributes += upg.upgradeEffect.attributesIncrease;
			}
		}
		
		// Rounding happens only after all purchased upgrades are summed. The potential change
		// appended below is formatted on its own, beside the rounded value.
		adjustedAttributes.RoundAnyDecimals();
		
		capacity.text = ""+adjustedAttributes.capacity;
      	fireTime.text = adjustedAttributes.fireTime.ToString("n2")+"s";
      	nightVision.text = adjustedAttributes.nightVisionTime.ToString("n1")+"s";
      	power.text = adjustedAttributes.power.ToString("n0");
      	reload.text = adjustedAttributes.reloadTime.ToString("n1")+"s";
      	// Stability is held as a fraction, so 0.75 shows as "75.0%".
      	stability.text = (adjustedAttributes.stability*100).ToString("n1")+"%";
      	maxZoom.text = adjustedAttributes.maxZoom.ToString("n1")+"X";
		loudness.text = adjustedAttributes.loudness.ToString("n0")+"m";
		recoil.text = adjustedAttributes.recoil.ToString("n0");
		
		//now apply the potential upgrade changes, if any
		if ( potentialUpgrade != null )
		{
			// Each nonzero change is appended straight after the current value. For example,
			// capacity 10 with a +2 upgrade reads "10+2", with the +2 in green. Where higher is
			// better, gains are green and losses red. Fire time, reload time, loudness and recoil
			// are inverted, so there a decrease is green.
			GunAttributes potentialAttributes = potentialUpgrade.upgradeEffect.attributesIncrease;
			
			if ( potentialAttributes.capacity != 0 )
			{
				capacity.text  += (potentialAttributes.capacity < 0 ) ? "[FF0000]" + potentialAttributes.capacity.ToString() + "[-]" 
					//otherwise this must be positive. make it green
					//and add a + symbol
					: "[00FF00]+" + potentialAttributes.capacity.ToString() + "[-]";
			}
			
			if ( potentialAttributes.fireTime != 0 )
			{
				//positive fire time adjustment is bad. make it red
				fireTime.text  += (potentialAttributes.fireTime < 0f ) ? "[00FF00]" + potentialAttributes.fireTime.ToString("n2") + "s[-]" 
					//otherwise this must be positive. make it red
					//and add a + symbol
					: "[FF0000]+" + potentialAttributes.fireTime.ToString("n2") + "s[-]";
			}
			
			if ( potentialAttributes.nightVisionTime != 0 )
			{
				nightVision.text  +=  (potentialAttributes.nightVisionTime < 0 ) ? "[FF0000]" + potentialAttributes.nightVisionTime.ToString("n1") + "s[-]" 
					//otherwise this must be positive. make it green
					//and add a + symbol
					: "[00FF00]+" + potentialAttributes.nightVisionTime.ToString("n1") + "s[-]";
			}
			
			if ( potentialAttributes.power != 0 )
			{
				power.text  += (potentialAttributes.power < 0 ) ? "[FF0000]" + potentialAttributes.power.ToString("n0") + "[-]" 
					//otherwise this must be positive. make it green
					//and add a + symbol
					: "[00FF00]+" + potentialAttributes.power.ToString("n0") + "[-]";
			}
			
			if ( potentialAttributes.reloadTime != 0 )
			{
				//positive reload time adjustment is bad. make it red
				reload.text  += (potentialAttributes.reloadTime < 0) ? "[00FF00]" + potentialAttributes.reloadTime.ToString("n1") + "s[-]" 
					//otherwise this must be positive. make it red
					//and add a + symbol
					: "[FF0000]+" + potentialAttributes.reloadTime.ToString("n1") + "s[-]";
			}
			
			if ( potentialAttributes.stability != 0 )
			{
				stability.text += (potentialAttributes.stability < 0 ) ? "[FF0000]" + (potentialAttributes.stability*100f).ToString("n1") + "%[-]" 
					//otherwise this must be positive. make it green
					//and add a + symbol
					: "[00FF00]+" + (potentialAttributes.stability*100f).ToString("n1") + "%[-]";
			}
			
			if ( potentialAttributes.maxZoom != 0 )
			{
				maxZoom.text += (potentialAttributes.maxZoom < 0 ) ? "[FF0000]" + potentialAttributes.maxZoom.ToString("n1") + "X[-]" 
					//otherwise this must be positive. make it green
					//and add a + symbol
					: "[00FF00]+" + potentialAttributes.maxZoom.ToString("n1") + "X[-]";
			}
			
			if ( potentialAttributes.loudness != 0 )
			{
				//positive loudness adjustment is bad. make it red
				loudness.text  += (potentialAttributes.loudness < 0) ? "[00FF00]" + potentialAttributes.loudness.ToString("n0") + "m[-]" 
					//otherwise this must be positive. make it red
					//and add a + symbol
					: "[FF0000]+" + potentialAttributes.loudness.ToString("n0") + "m[-]";
			}
			
			if ( potentialAttributes.recoil != 0 )
			{
				//positive recoil adjustment is bad. make it red
				recoil.text  += (potentialAttributes.recoil < 0) ? "[00FF00]" + potentialAttributes.recoil.ToString("n0") + "[-]" 
					//otherwise this must be positive. make it red
					//and add a + symbol
					: "[FF0000]+" + potentialAttributes.recoil.ToString("n0") + "[-]";
			}
		}
		
		// Max power ignores what was purchased and adds every available upgrade to the base. For
		// example, base 50 with available upgrades of 10 and 15 shows "75".
		float totalPowerUp = 0f;
		
		for( int i = 0; i < upgradesAvailable.Count; i++ )
		{
			totalPowerUp += upgradesAvailable[i].upgradeEffect.attributesIncrease.power;
		}
		
		maxPower.text = (attrs.power + totalPowerUp).ToString("n0");
	}
}
