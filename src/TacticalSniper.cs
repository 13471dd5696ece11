/*
 * Builds a second sniper rifle whose upgrade list is filled by its static constructor and returned
 * by GetAllAvailableUpgrades. The list is grouped as Ammo, Stock, Muzzle, NightVision, Barrel and
 * Sight, and each group numbers its entries from 1. ReadyPosition and IdlePosition tween the arms
 * rig toward one of two marker transforms and signal the caller when the move ends. GetPower
 * returns a constant rather than anything computed from the upgrades.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// The tween methods use armsRoot, readyPos and idlePos, which the base classes declare. They must
/// be set, for example in the Inspector, before a pose change is requested.
/// </summary>
public class TacticalSniper : SniperRifle {
	
	
	
	
	/// <summary>
	/// This class keeps its own static catalogue, separate from SpecialOpsSniper's even though
	/// the entries match.
	/// </summary>
	protected static List<GunUpgrade> upgrades = new List<GunUpgrade>();

	/// <summary>
	/// The runtime calls this once, before the first access to TacticalSniper, so the list is never
	/// filled twice. Its order is exactly the order of the Add calls.
	/// </summary>
	static TacticalSniper(){
		//								+ATK						Category					Effect							Price();												

		//MAX 5
		// Dmg +						Ammo				+3											+cost
		upgrades.Add(new GunUpgrade(1,	"Big Grain", 				GunUpgradeCategory.Ammo, 	new GunUpgradeEffect( GunAttributes.Zero().WithPower(3.0f))			,  new Price(5, 0) ));
		// Ammo entries swap between two prices: odd levels use Price(5, 0) and even levels use
		// Price(0, 120). All five pass a power amount. Level 2 adds recoil, level 3 adds loudness,
		// and level 5 adds both.
		upgrades.Add(new GunUpgrade(2,	"Jacketed Round", 			GunUpgradeCategory.Ammo,	new GunUpgradeEffect( GunAttributes.Zero().WithPower(4.0f)
																	                                         .WithRecoil(2.0f))		,  new Price(0, 120) ));
		upgrades.Add(new GunUpgrade(3,	"Core Round", 				GunUpgradeCategory.Ammo, 	new GunUpgradeEffect( GunAttributes.Zero().WithPower(2.0f)
																	                                         .WithLoudness(5.0f))		,  new Price(5, 0) ));
		upgrades.Add(new GunUpgrade(4,	"More Powder",				GunUpgradeCategory.Ammo, 	new GunUpgradeEffect( GunAttributes.Zero().WithPower(4.0f))			,  new Price(0, 120) ));
		upgrades.Add(new GunUpgrade(5,	"Hollow point", 			GunUpgradeCategory.Ammo, 	new GunUpgradeEffect( GunAttributes.Zero().WithPower(5.0f)
																	                                         .WithLoudness(2.0f)
																	                                         .WithRecoil(2.0f))		,  new Price(5, 0) ));
																	                                         
		//Stock
		upgrades.Add(new GunUpgrade(1,	"Solid Stock", 				GunUpgradeCategory.Stock, 	new GunUpgradeEffect( GunAttributes.Zero().WithCapacity(1)
		                                         				                			           .WithReloadTime(-0.1f).WithFireTime(-0.02f)),  new Price(10, 0)));                                                                               
		// All Stock entries cost Price(10, 0) and pass capacity 1 together with negative
		// reload-time and fire-time amounts. The entries differ only in those negative sizes and
		// in chain order.
		upgrades.Add(new GunUpgrade(2,	"Synthetic Stock", 			GunUpgradeCategory.Stock, 	new GunUpgradeEffect( GunAttributes.Zero().WithReloadTime(-0.1f)
        			                                         				                			   .WithFireTime(-0.01f).WithCapacity(1))	,  new Price(10, 0)));                                                                               
		upgrades.Add(new GunUpgrade(3,	"Carbon Stock", 			GunUpgradeCategory.Stock, 	new GunUpgradeEffect( GunAttributes.Zero().WithFireTime(-0.08f)
        			                                         				                				   .WithCapacity(1).WithReloadTime(-0.02f))		,  new Price(10, 0)));                                                                               
		upgrades.Add(new GunUpgrade(4,	"Military Stock",			GunUpgradeCategory.Stock, 	new GunUpgradeEffect( GunAttributes.Zero().WithCapacity(1)
        			                                         				                			   .WithReloadTime(-0.2f).WithFireTime(-0.04f)
        			                                         				                			   )	,  new Price(10, 0)));                                                                               
		upgrades.Add(new GunUpgrade(5,	"Premium Stock", 			GunUpgradeCategory.Stock, 	new GunUpgradeEffect( GunAttributes.Zero().WithFireTime(-0.02f)
        			                                         				                			   .WithCapacity(1).WithReloadTime(-0.1f))		,  new Price(10, 0)));                                                                               
        //Muzzle load     
        // -kickback
		upgrades.Add(new GunUpgrade(1,	"Basic Muzzle", 			GunUpgradeCategory.Muzzle, 	new GunUpgradeEffect( GunAttributes.Zero().WithLoudness(-5.0f)
        			                                         				                			   .WithRecoil(-5.0f))		,  new Price(10, 0)));                                                                               
		// The Muzzle group holds four entries, levels 1 to 4, not five. Each lowers both loudness
		// and recoil by the amounts passed, priced at Price(10, 0).
		upgrades.Add(new GunUpgrade(2,	"Clamped Muzzle", 			GunUpgradeCategory.Muzzle, 	new GunUpgradeEffect( GunAttributes.Zero().WithLoudness(-4.0f)
        			                                         				                			   .WithRecoil(-4.0f))		,  new Price(10, 0)));                                                                               
		upgrades.Add(new GunUpgrade(3,	"Braked Muzzle", 			GunUpgradeCategory.Muzzle, 	new GunUpgradeEffect( GunAttributes.Zero().WithLoudness(-3.0f)
        			                                         				                			   .WithRecoil(-3.0f))		,  new Price(10, 0)));                                                                               
		upgrades.Add(new GunUpgrade(4,	"Military Muzzle", 			GunUpgradeCategory.Muzzle, 	new GunUpgradeEffect( GunAttributes.Zero().WithLoudness(-4.0f)
        			                                         				                			   .WithRecoil(-2.0f))		,  new Price(10, 0)));                                                                               
		//Night vision
		// -visibility
		upgrades.Add(new GunUpgrade(1,	"Basic Vision", 			GunUpgradeCategory.NightVision, 	new GunUpgradeEffect( GunAttributes.Zero().WithNightVision(30.0f))				,  new Price(10, 1000)));                                                                               
		// NightVision entries change nothing but the night-vision amount: 30 at level 1, then 25,
		// 25, 26 and 24. From here to the end of the list, every entry costs Price(10, 1000).
		upgrades.Add(new GunUpgrade(2,	"Larger Battery", 			GunUpgradeCategory.NightVision, 	new GunUpgradeEffect( GunAttributes.Zero().WithNightVision(25.0f))				,  new Price(10, 1000)));                                      
		upgrades.Add(new GunUpgrade(3,	"Extra Battery", 			GunUpgradeCategory.NightVision, 	new GunUpgradeEffect( GunAttributes.Zero().WithNightVision(25.0f))				,  new Price(10, 1000)));                                                                                   
		upgrades.Add(new GunUpgrade(4,	"Alkaline", 				GunUpgradeCategory.NightVision, 	new GunUpgradeEffect( GunAttributes.Zero().WithNightVision(26.0f))				,  new Price(10, 1000)));                                                                                   
		upgrades.Add(new GunUpgrade(5,	"Lithium", 					GunUpgradeCategory.NightVision, 	new GunUpgradeEffect( GunAttributes.Zero().WithNightVision(24.0f))				,  new Price(10, 1000)));                                                                                   
		//Barrel
		upgrades.Add(new GunUpgrade(1,	"Smooth Bore", 				GunUpgradeCategory.Barrel, 	new GunUpgradeEffect( GunAttributes.Zero().WithPower(1.0f).WithStability(0.03f))	,  new Price(10, 1000)));                                                                                   
		// Barrel entries all pass power 1. Stability is 0.03 through level 3, then drops to 0.02
		// and 0.01, and level 4 alone also lowers loudness by 4.
		upgrades.Add(new GunUpgrade(2,	"Rifled Bore", 				GunUpgradeCategory.Barrel, 	new GunUpgradeEffect( GunAttributes.Zero().WithPower(1.0f).WithStability(0.03f))	,  new Price(10, 1000)));                                      
		upgrades.Add(new GunUpgrade(3,	"Polygonal Bore", 			GunUpgradeCategory.Barrel, 	new GunUpgradeEffect( GunAttributes.Zero().WithPower(1.0f).WithStability(0.03f))	,  new Price(10, 1000)));     
		upgrades.Add(new GunUpgrade(4,	"Carbon Fiber",				GunUpgradeCategory.Barrel, 	new GunUpgradeEffect( GunAttributes.Zero().WithPower(1.0f).WithStability(0.02f)
		                                         				                			   .WithLoudness(-4.0f))	,  new Price(10, 1000)));                                                                                   
		upgrades.Add(new GunUpgrade(5,	"Rifled Carbon", 			GunUpgradeCategory.Barrel, 	new GunUpgradeEffect( GunAttributes.Zero().WithPower(1.0f).WithStability(0.01f))				,  new Price(10, 1000)));                                                                                   
		//Sight	
		// Zoom
		upgrades.Add(new GunUpgrade(1,	"Basic Sight", 				GunUpgradeCategory.Sight, 	new GunUpgradeEffect( GunAttributes.Zero().WithMaxZoom(1.5f))				,  new Price(10, 1000)));                                                                                   
		// Sight entries touch only MaxZoom. The amounts go up and down rather than rising with
		// level, so a higher level is not a larger zoom step.
		upgrades.Add(new GunUpgrade(2,	"Upgraded Optics", 			GunUpgradeCategory.Sight, 	new GunUpgradeEffect( GunAttributes.Zero().WithMaxZoom(0.9f))				,  new Price(10, 1000)));                                                                                   
		upgrades.Add(new GunUpgrade(3,	"Focused Lens",				GunUpgradeCategory.Sight, 	new GunUpgradeEffect( GunAttributes.Zero().WithMaxZoom(1.2f))				,  new Price(10, 1000)));                                                                                   
		upgrades.Add(new GunUpgrade(4,	"Triple Lens Group",		GunUpgradeCategory.Sight, 	new GunUpgradeEffect( GunAttributes.Zero().WithMaxZoom(0.7f))				,  new Price(10, 1000)));                                                                                   
		upgrades.Add(new GunUpgrade(5,	"Crystal Optics", 			GunUpgradeCategory.Sight, 	new GunUpgradeEffect( GunAttributes.Zero().WithMaxZoom(1.3f))				,  new Price(10, 1000)));                                                                                   
	}

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// The returned reference is the shared static list, so a caller that edits it alters the
	/// catalogue for every TacticalSniper in the scene.
	/// </summary>
	public override List<GunUpgrade> GetAllAvailableUpgrades(){
		return upgrades;
	}
	
	
	

	// Update is called once per frame
	void Update () {
	
	}
	
	
	/// <summary>
	/// Fulfils the abstract Weapon.GetPower with a constant; the power amounts in the catalogue are
	/// not summed here.
	/// </summary>
	public override float GetPower(){
		return 0.5f; //Should not be used...
	}


	/// <summary>
	/// Two HOTween tweens of 0.2 s run on armsRoot's transform, one to readyPos's world position
	/// and one to its rotation. Only the position tween has an OnComplete, and since both start
	/// together with equal length it fires as both finish. A null cb throws at that point because
	/// it is invoked directly.
	/// </summary>
	public override void ReadyPosition(VoidCallback cb){
		HOTween.To(armsRoot.transform, 0.2f, new TweenParms().Prop("position", readyPos.position).OnComplete( ()=>{  cb(); } ));
		HOTween.To(armsRoot.transform, 0.2f, new TweenParms().Prop("rotation", readyPos.rotation) );
	}
	

	/// <summary>
	/// Same as ReadyPosition but aimed at idlePos. Because idlePos.position and rotation are read
	/// when the call is made, the rig settles on the pose as it was at that moment.
	/// </summary>
	public override void IdlePosition(VoidCallback cb){
		HOTween.To(armsRoot.transform, 0.2f, new TweenParms().Prop("position", idlePos.position).OnComplete( ()=>{  cb(); } ));
		HOTween.To(armsRoot.transform, 0.2f, new TweenParms().Prop("rotation", idlePos.rotation) );
	}
}
