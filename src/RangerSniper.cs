/*
 * Sets up a sniper rifle variant whose purchasable upgrades live in one static list, created a
 * single time by the static constructor and returned as-is by GetAllAvailableUpgrades. Each
 * upgrade records a category-local level, a display name, a category, a GunAttributes effect and a
 * Price. Positioning is done by HOTween tweens on armsRoot toward readyPos or idlePos over 0.2
 * seconds, with the caller's callback fired from the position tween's completion.
 */
using UnityEngine;
using System.Collections.Generic;

public class RangerSniper : SniperRifle
{
    /// <summary>
    /// Class-wide storage; all instances share it, and the static constructor fills it before the
    /// class is first used.
    /// </summary>
    protected static List<GunUpgrade> upgrades;
    static RangerSniper ()
    {
        // Fixed block order: five Ammo, five Stock, four Muzzle, five NightVision, five Barrel,
        // five Sight, so for example index 14 is NightVision level 1.
        upgrades = new List<GunUpgrade>();
        // Ammos
        upgrades.Add(new GunUpgrade(1, "Big Grain", GunUpgradeCategory.Ammo, new GunUpgradeEffect(GunAttributes.Zero().WithPower(3f)), new Price(5, 0)));
        upgrades.Add(new GunUpgrade(2, "Jacketed Round", GunUpgradeCategory.Ammo, new GunUpgradeEffect(GunAttributes.Zero().WithPower(4f).WithRecoil(2f)), new Price(0, 120)));
        upgrades.Add(new GunUpgrade(3, "Core Round", GunUpgradeCategory.Ammo, new GunUpgradeEffect(GunAttributes.Zero().WithPower(2f).WithLoudness(5f)), new Price(5, 0)));
        upgrades.Add(new GunUpgrade(4, "More Powder", GunUpgradeCategory.Ammo, new GunUpgradeEffect(GunAttributes.Zero().WithPower(4f)), new Price(0, 120)));
        upgrades.Add(new GunUpgrade(5, "Hollow point", GunUpgradeCategory.Ammo, new GunUpgradeEffect(GunAttributes.Zero().WithPower(5f).WithLoudness(2f).WithRecoil(2f)), new Price(5, 0)));
        // Stocks
        upgrades.Add(new GunUpgrade(1, "Solid Stock", GunUpgradeCategory.Stock, new GunUpgradeEffect(GunAttributes.Zero().WithCapacity(1).WithReloadTime(-0.1f).WithFireTime(-0.02f)), new Price(10, 0)));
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
        upgrades.Add(new GunUpgrade(4, "Carbon Fiber", GunUpgradeCategory.Barrel, new GunUpgradeEffect(GunAttributes.Zero().WithPower(1f).WithStability(0.02f).WithLoudness(-4f)), new Price(10, 1000)));
        upgrades.Add(new GunUpgrade(5, "Rifled Carbon", GunUpgradeCategory.Barrel, new GunUpgradeEffect(GunAttributes.Zero().WithPower(1f).WithStability(0.01f)), new Price(10, 1000)));
        // Sight
        upgrades.Add(new GunUpgrade(1, "Basic Sight", GunUpgradeCategory.Sight, new GunUpgradeEffect(GunAttributes.Zero().WithMaxZoom(1.5f)), new Price(10, 1000)));
        upgrades.Add(new GunUpgrade(2, "Upgraded Optics", GunUpgradeCategory.Sight, new GunUpgradeEffect(GunAttributes.Zero().WithMaxZoom(0.9f)), new Price(10, 1000)));
        upgrades.Add(new GunUpgrade(3, "Focused Lens", GunUpgradeCategory.Sight, new GunUpgradeEffect(GunAttributes.Zero().WithMaxZoom(1.2f)), new Price(10, 1000)));
        upgrades.Add(new GunUpgrade(4, "Triple Lens Group", GunUpgradeCategory.Sight, new GunUpgradeEffect(GunAttributes.Zero().WithMaxZoom(0.7f)), new Price(10, 1000)));
        upgrades.Add(new GunUpgrade(5, "Crystal Optics", GunUpgradeCategory.Sight, new GunUpgradeEffect(GunAttributes.Zero().WithMaxZoom(1.3f)), new Price(10, 1000)));
    }

	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Returns the shared list directly; mutating it alters the catalogue for all instances.
    /// </summary>
    public override List<GunUpgrade> GetAllAvailableUpgrades()
    {
        return upgrades;
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Always 0.5.
    /// </summary>
    public override float GetPower()
    {
        return 0.5f;
    }

    /// <summary>
    /// Two 0.2 second tweens, position then rotation, start together on armsRoot toward readyPos.
    /// </summary>
    public override void ReadyPosition(VoidCallback cb)
    {
        Holoville.HOTween.HOTween.To(armsRoot.transform, 0.2f, new Holoville.HOTween.TweenParms().Prop("position", readyPos.position).OnComplete(() =>
        {
            // Invoked from the position tween's OnComplete, so cb must not be null.
            cb();
        }));

        // Rotation tween without a callback; equal duration means it ends alongside the position
        // tween.
        Holoville.HOTween.HOTween.To(armsRoot.transform, 0.2f, new Holoville.HOTween.TweenParms().Prop("rotation", readyPos.rotation));
    }

    /// <summary>
    /// Like ReadyPosition but toward idlePos.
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
