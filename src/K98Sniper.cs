/*
 * Defines a sniper rifle variant holding a class-wide catalogue of upgrades, built once in the
 * static constructor and handed out unchanged through GetAllAvailableUpgrades. Every entry
 * combines a per-category level, a name, a category, an effect chained from GunAttributes.Zero()
 * and a Price. The remaining overrides give a fixed power and drive armsRoot between readyPos and
 * idlePos with 0.2 second HOTween tweens, signalling the caller once the position has arrived.
 */
using UnityEngine;
using System.Collections.Generic;

public class K98Sniper : SniperRifle
{
    /// <summary>
    /// Static, so every instance of this class reads the same list; it is filled before first use
    /// by the static constructor below.
    /// </summary>
    protected static List<GunUpgrade> upgrades;
    static K98Sniper ()
    {
        // Each category is added as one contiguous block in a fixed order, giving index 0 for Ammo
        // level 1 and index 28 for Sight level 5 across the 29 entries.
        upgrades = new List<GunUpgrade>();
        // Ammos
        upgrades.Add(new GunUpgrade(1, "Heavier grain", GunUpgradeCategory.Ammo, new GunUpgradeEffect(GunAttributes.Zero().WithPower(3f)), new Price(5, 0)));
        // Ammo prices take two forms, Price(5, 0) for odd levels and Price(0, 120) for levels 2
        // and 4.
        upgrades.Add(new GunUpgrade(2, "Full metal jacket", GunUpgradeCategory.Ammo, new GunUpgradeEffect(GunAttributes.Zero().WithPower(4f).WithRecoil(2f)), new Price(0, 120)));
        upgrades.Add(new GunUpgrade(3, "Solid core", GunUpgradeCategory.Ammo, new GunUpgradeEffect(GunAttributes.Zero().WithPower(2f).WithLoudness(5f)), new Price(5, 0)));
        upgrades.Add(new GunUpgrade(4, "Extra powder", GunUpgradeCategory.Ammo, new GunUpgradeEffect(GunAttributes.Zero().WithPower(4f)), new Price(0, 120)));
        // Strongest Power value in the list at 5, but the only ammo to add both Loudness and
        // Recoil.
        upgrades.Add(new GunUpgrade(5, "Hollow point", GunUpgradeCategory.Ammo, new GunUpgradeEffect(GunAttributes.Zero().WithPower(5f).WithLoudness(2f).WithRecoil(2f)), new Price(5, 0)));
        // Stocks
        upgrades.Add(new GunUpgrade(1, "Solid Stock", GunUpgradeCategory.Stock, new GunUpgradeEffect(GunAttributes.Zero().WithCapacity(1).WithReloadTime(-0.1f).WithFireTime(-0.02f)), new Price(10, 0)));
        // Stock effects always pair Capacity 1 with negative ReloadTime and FireTime values; the
        // chaining order differs per entry.
        upgrades.Add(new GunUpgrade(2, "Synthetic Stock", GunUpgradeCategory.Stock, new GunUpgradeEffect(GunAttributes.Zero().WithReloadTime(-0.1f).WithFireTime(-0.01f).WithCapacity(1)), new Price(10, 0)));
        upgrades.Add(new GunUpgrade(3, "Carbon Stock", GunUpgradeCategory.Stock, new GunUpgradeEffect(GunAttributes.Zero().WithFireTime(-0.08f).WithCapacity(1).WithReloadTime(-0.02f)), new Price(10, 0)));
        upgrades.Add(new GunUpgrade(4, "Military Stock", GunUpgradeCategory.Stock, new GunUpgradeEffect(GunAttributes.Zero().WithCapacity(1).WithReloadTime(-0.2f).WithFireTime(-0.04f)), new Price(10, 0)));
        upgrades.Add(new GunUpgrade(5, "Premium Stock", GunUpgradeCategory.Stock, new GunUpgradeEffect(GunAttributes.Zero().WithFireTime(-0.02f).WithCapacity(1).WithReloadTime(-0.1f)), new Price(10, 0)));
        // Muzzle
        upgrades.Add(new GunUpgrade(1, "Basic Muzzle", GunUpgradeCategory.Muzzle, new GunUpgradeEffect(GunAttributes.Zero().WithLoudness(-5f).WithRecoil(-5f)), new Price(10, 0)));
        upgrades.Add(new GunUpgrade(2, "Clamped Muzzle", GunUpgradeCategory.Muzzle, new GunUpgradeEffect(GunAttributes.Zero().WithLoudness(-4f).WithRecoil(-4f)), new Price(10, 0)));
        upgrades.Add(new GunUpgrade(3, "Braked Muzzle", GunUpgradeCategory.Muzzle, new GunUpgradeEffect(GunAttributes.Zero().WithLoudness(-3f).WithRecoil(-3f)), new Price(10, 0)));
        upgrades.Add(new GunUpgrade(4, "Military Muzzle", GunUpgradeCategory.Muzzle, new GunUpgradeEffect(GunAttributes.Zero().WithLoudness(-4f).WithRecoil(-2f)), new Price(10, 0)));
        // NightVision
        upgrades.Add(new GunUpgrade(1, "Basic Vision", GunUpgradeCategory.NightVision, new GunUpgradeEffect(GunAttributes.Zero().WithNightVision(30f)), new Price(10, 1000)));
        upgrades.Add(new GunUpgrade(2, "Larger Battery", GunUpgradeCategory.NightVision, new GunUpgradeEffect(GunAttributes.Zero().WithNightVision(25f)), new Price(10, 1000)));
        upgrades.Add(new GunUpgrade(3, "Extra Battery", GunUpgradeCategory.NightVision, new GunUpgradeEffect(GunAttributes.Zero().WithNightVision(25f)), new Price(10, 1000)));
        upgrades.Add(new GunUpgrade(4, "Alkaline", GunUpgradeCategory.NightVision, new GunUpgradeEffect(GunAttributes.Zero().WithNightVision(26f)), new Price(10, 1000)));
        upgrades.Add(new GunUpgrade(5, "Lithium", GunUpgradeCategory.NightVision, new GunUpgradeEffect(GunAttributes.Zero().WithNightVision(24f)), new Price(10, 1000)));
        // Barrel
        upgrades.Add(new GunUpgrade(1, "Smooth Bore", GunUpgradeCategory.Barrel, new GunUpgradeEffect(GunAttributes.Zero().WithPower(1f).WithStability(0.03f)), new Price(10, 1000)));
        upgrades.Add(new GunUpgrade(2, "Rifled Bore", GunUpgradeCategory.Barrel, new GunUpgradeEffect(GunAttributes.Zero().WithPower(1f).WithStability(0.03f)), new Price(10, 1000)));
        upgrades.Add(new GunUpgrade(3, "Polygonal Bore", GunUpgradeCategory.Barrel, new GunUpgradeEffect(GunAttributes.Zero().WithPower(1f).WithStability(0.03f)), new Price(10, 1000)));
        // Carbon Fiber is the only barrel that also carries Loudness, at -4.
        upgrades.Add(new GunUpgrade(4, "Carbon Fiber", GunUpgradeCategory.Barrel, new GunUpgradeEffect(GunAttributes.Zero().WithPower(1f).WithStability(0.02f).WithLoudness(-4f)), new Price(10, 1000)));
        upgrades.Add(new GunUpgrade(5, "Rifled Carbon", GunUpgradeCategory.Barrel, new GunUpgradeEffect(GunAttributes.Zero().WithPower(1f).WithStability(0.01f)), new Price(10, 1000)));
        // Sight
        upgrades.Add(new GunUpgrade(1, "Basic Sight", GunUpgradeCategory.Sight, new GunUpgradeEffect(GunAttributes.Zero().WithMaxZoom(1.5f)), new Price(10, 1000)));
        // Sight levels carry MaxZoom 1.5, 0.9, 1.2, 0.7 and 1.3, so a higher level does not mean a
        // larger value.
        upgrades.Add(new GunUpgrade(2, "Upgraded Optics", GunUpgradeCategory.Sight, new GunUpgradeEffect(GunAttributes.Zero().WithMaxZoom(0.9f)), new Price(10, 1000)));
        upgrades.Add(new GunUpgrade(3, "Focused Lens", GunUpgradeCategory.Sight, new GunUpgradeEffect(GunAttributes.Zero().WithMaxZoom(1.2f)), new Price(10, 1000)));
        upgrades.Add(new GunUpgrade(4, "Triple Lens Group", GunUpgradeCategory.Sight, new GunUpgradeEffect(GunAttributes.Zero().WithMaxZoom(0.7f)), new Price(10, 1000)));
        upgrades.Add(new GunUpgrade(5, "Crystal Optics", GunUpgradeCategory.Sight, new GunUpgradeEffect(GunAttributes.Zero().WithMaxZoom(1.3f)), new Price(10, 1000)));
    }

	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Hands back the static list by reference, so any change a caller makes to it is visible to
    /// every instance.
    /// </summary>
    public override List<GunUpgrade> GetAllAvailableUpgrades()
    {
        return upgrades;
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Fixed 0.5, independent of the upgrade catalogue.
    /// </summary>
    public override float GetPower()
    {
        return 0.5f;
    }

    /// <summary>
    /// Starts a position tween and a rotation tween on armsRoot, both 0.2 seconds, so the arms
    /// slide and turn toward readyPos at once.
    /// </summary>
    public override void ReadyPosition(VoidCallback cb)
    {
        Holoville.HOTween.HOTween.To(armsRoot.transform, 0.2f, new Holoville.HOTween.TweenParms().Prop("position", readyPos.position).OnComplete(() =>
        {
            // Runs from the position tween's OnComplete; a null cb would throw here.
            cb();
        }));

        // Carries no callback, so callers only learn of completion through the position tween.
        Holoville.HOTween.HOTween.To(armsRoot.transform, 0.2f, new Holoville.HOTween.TweenParms().Prop("rotation", readyPos.rotation));
    }

    /// <summary>
    /// Same two-tween pattern as ReadyPosition, targeting idlePos instead.
    /// </summary>
    public override void IdlePosition(VoidCallback cb)
    {
        Holoville.HOTween.HOTween.To(armsRoot.transform, 0.2f, new Holoville.HOTween.TweenParms().Prop("position", idlePos.position).OnComplete(() =>
        {
            cb();
        }));

        Holoville.HOTween.HOTween.To(armsRoot.transform, 0.2f, new Holoville.HOTween.TweenParms().Prop("rotation", idlePos.rotation));
    }
}
