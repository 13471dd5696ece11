/*
 * Defines a handgun whose upgrade catalogue is a static list, built once by the static constructor
 * and returned by GetAllAvailableUpgrades. Gun uses that list to reprice upgrades on Awake, to
 * resolve saved upgrade IDs and to sum attribute effects. ReadyPosition and IdlePosition move the
 * arms rig to the matching transforms with two parallel 0.2-second tweens. Firing, the bullet
 * prefab and the attachment points come from Handgun.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Equalizer : Handgun {

    /// <summary>
    /// Shared by every Equalizer instance, and separate from the list of the same name in other
    /// Handgun subclasses, because each class declares its own static field.
    /// </summary>
    protected static List<GunUpgrade> upgrades;

	int shotsFired;

    /// <summary>
    /// Runs once before the first Equalizer is created, so the list is full before any instance's
    /// Awake reads it. Each effect starts from GunAttributes.Zero, and the With calls set fields,
    /// so an effect holds only the changes it names. The Price given here is replaced when
    /// CalcUpgradePrices runs. IDs are built from category and level, so Ammo level 3 becomes
    /// "Ammo_3", and each category/level pair must stay unique for lookups to find the right entry.
    /// </summary>
    static Equalizer(){
        upgrades = new List<GunUpgrade>();
        // Summed, the five Ammo entries add 3+4+2+4+5 = 18 power, 7 loudness and 4 recoil to
        // GetMaxUpgrades.
        upgrades.Add( new GunUpgrade( 1, "Big Grain", GunUpgradeCategory.Ammo, new GunUpgradeEffect( GunAttributes.Zero().WithPower( 3.0f ) ), new Price(5, 0) ) );
        upgrades.Add( new GunUpgrade( 2, "Jacketed Round", GunUpgradeCategory.Ammo, new GunUpgradeEffect( GunAttributes.Zero().WithPower( 4.0f ).WithRecoil( 2.0f ) ), new Price(0, 120) ) );
        upgrades.Add( new GunUpgrade( 3, "Core Round", GunUpgradeCategory.Ammo, new GunUpgradeEffect( GunAttributes.Zero().WithPower( 2.0f ).WithLoudness( 5.0f ) ), new Price(5, 0) ) );
        upgrades.Add( new GunUpgrade( 4, "More Powder", GunUpgradeCategory.Ammo, new GunUpgradeEffect( GunAttributes.Zero().WithPower( 4.0f ) ), new Price(0, 120) ) );
        upgrades.Add( new GunUpgrade( 5, "Hollow point", GunUpgradeCategory.Ammo, new GunUpgradeEffect( GunAttributes.Zero().WithPower( 5.0f ).WithLoudness( 2.0f ).WithRecoil( 2.0f ) ), new Price(5, 0) ) );

        upgrades.Add( new GunUpgrade( 1, "Solid Stock", GunUpgradeCategory.Stock, new GunUpgradeEffect( GunAttributes.Zero().WithCapacity(1).WithReloadTime( -0.1f ).WithFireTime( -0.02f ) ), new Price(10, 0) ) );
        upgrades.Add( new GunUpgrade( 2, "Synthetic Stock", GunUpgradeCategory.Stock, new GunUpgradeEffect( GunAttributes.Zero().WithReloadTime(-0.1f).WithFireTime(-0.01f).WithCapacity(1) ), new Price(10, 0) ) );
        upgrades.Add( new GunUpgrade( 3, "Carbon Stock", GunUpgradeCategory.Stock, new GunUpgradeEffect(GunAttributes.Zero().WithFireTime(-0.08f).WithCapacity(1).WithReloadTime(-0.02f)), new Price(10, 0) ) );
        upgrades.Add( new GunUpgrade( 4, "Military Stock", GunUpgradeCategory.Stock, new GunUpgradeEffect(GunAttributes.Zero().WithCapacity(1).WithReloadTime(-0.2f).WithFireTime(-0.04f)), new Price(10, 0) ) );
        upgrades.Add( new GunUpgrade( 5, "Premium Stock", GunUpgradeCategory.Stock, new GunUpgradeEffect(GunAttributes.Zero().WithFireTime(-0.02f).WithCapacity(1).WithReloadTime(-0.1f)), new Price(10, 0) ) );

        // Muzzle stops at level 4, so this gun has no Muzzle_5 ID.
        upgrades.Add( new GunUpgrade( 1, "Basic Muzzle", GunUpgradeCategory.Muzzle, new GunUpgradeEffect(GunAttributes.Zero().WithLoudness( -5.0f ).WithRecoil( -5.0f )), new Price(10, 0) ) );
        upgrades.Add( new GunUpgrade( 2, "Clamped Muzzle", GunUpgradeCategory.Muzzle, new GunUpgradeEffect(GunAttributes.Zero().WithLoudness( -4.0f ).WithRecoil( -4.0f )), new Price(10, 0) ) );
        upgrades.Add( new GunUpgrade( 3, "Braked Muzzle", GunUpgradeCategory.Muzzle, new GunUpgradeEffect(GunAttributes.Zero().WithLoudness( -3.0f ).WithRecoil( -3.0f )), new Price(10, 0) ) );
        upgrades.Add( new GunUpgrade( 4, "Military Muzzle", GunUpgradeCategory.Muzzle, new GunUpgradeEffect(GunAttributes.Zero().WithLoudness( -4.0f ).WithRecoil( -2.0f )), new Price(10, 0) ) );

        upgrades.Add( new GunUpgrade( 1, "Smooth Bore", GunUpgradeCategory.Barrel, new GunUpgradeEffect(GunAttributes.Zero().WithPower(1.0f).WithStability(0.03f)), new Price(10, 1000) ) );
        upgrades.Add( new GunUpgrade( 2, "Rifled Bore", GunUpgradeCategory.Barrel, new GunUpgradeEffect(GunAttributes.Zero().WithPower(1.0f).WithStability(0.03f)), new Price(10, 1000) ) );
        upgrades.Add( new GunUpgrade( 3, "Polygonal Bore", GunUpgradeCategory.Barrel, new GunUpgradeEffect(GunAttributes.Zero().WithPower(1.0f).WithStability(0.03f)), new Price(10, 1000) ) );
        upgrades.Add( new GunUpgrade( 4, "Carbon Fiber", GunUpgradeCategory.Barrel, new GunUpgradeEffect(GunAttributes.Zero().WithPower(1.0f).WithStability(0.02f).WithLoudness( -4.0f )), new Price(10, 1000) ) );
        upgrades.Add( new GunUpgrade( 5, "Rifled Carbon", GunUpgradeCategory.Barrel, new GunUpgradeEffect(GunAttributes.Zero().WithPower(1.0f).WithStability(0.01f)), new Price(10, 1000) ) );

    }
	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Returns the static list itself, not a copy, so a caller that changes an entry changes it for
    /// every Equalizer.
    /// </summary>
    public override List<GunUpgrade> GetAllAvailableUpgrades(){ return upgrades; }

	// Update is called once per frame
	void Update () {
	
	}

    public override float GetPower(){ return 0.5f; }

    public override void ReadyPosition( VoidCallback cb ){
        // Only the position tween calls cb when it completes; the rotation tween has the same
        // 0.2-second length and runs alongside it.
        HOTween.To( armsRoot.transform, 0.2f, new TweenParms().Prop("position", readyPos.position).OnComplete( delegate(){ cb(); } ) );
        HOTween.To( armsRoot.transform, 0.2f, new TweenParms().Prop("rotation", readyPos.rotation) );
    }
    public override void IdlePosition( VoidCallback cb ){
        HOTween.To( armsRoot.transform, 0.2f, new TweenParms().Prop("position", idlePos.position).OnComplete( delegate(){ cb(); } ) );
        HOTween.To( armsRoot.transform, 0.2f, new TweenParms().Prop("rotation", idlePos.rotation) );
    }
}
