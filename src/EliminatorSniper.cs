/*
 * Builds one sniper rifle variant's upgrade catalogue as a static list, filled once by the static
 * constructor and returned by GetAllAvailableUpgrades to every instance. Each catalogue entry
 * pairs a level number, a display name, a category, an attribute effect chained from
 * GunAttributes.Zero() and a two-part Price. The instance methods report a fixed power value and
 * use HOTween to move the arms rig between the readyPos and idlePos transforms, calling back once
 * the position tween finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class EliminatorSniper : SniperRifle
{
    /// <summary>
    /// One list for the whole class, shared by all instances; C# runs the static constructor that
    /// fills it before the first instance is created or any static member is used.
    /// </summary>
    protected static List<GunUpgrade> upgrades;

    static EliminatorSniper ()
    {
        // Entries go in category by category, so list positions are fixed: indices 0 to 4 Ammo, 5
        // to 9 Stock, 10 to 13 Muzzle (four levels only), 14 to 18 NightVision, 19 to 23 Barrel,
        // 24 to 28 Sight, 29 entries in all.
        upgrades = new List<GunUpgrade>();
        // Ammos
        upgrades.Add(new GunUpgrade(1, "Big Grain", GunUpgradeCategory.Ammo, new GunUpgradeEffect(GunAttributes.Zero().WithPower(3f)), new Price(5, 0)));
        // Level numbers restart at 1 in each category, so level 2 alone is ambiguous; only the
        // category plus level pair identifies one entry.
        upgrades.Add(new GunUpgrade(2, "Jacketed Round", GunUpgradeCategory.Ammo, new GunUpgradeEffect(GunAttributes.Zero().WithPower(4f).WithRecoil(2f)), new Price(0, 120)));
        upgrades.Add(new GunUpgrade(3, "Core Round", GunUpgradeCategory.Ammo, new GunUpgradeEffect(GunAttributes.Zero().WithPower(2f).WithLoudness(5f)), new Price(5, 0)));
        upgrades.Add(new GunUpgrade(4, "More Powder", GunUpgradeCategory.Ammo, new GunUpgradeEffect(GunAttributes.Zero().WithPower(4f)), new Price(0, 120)));
        upgrades.Add(new GunUpgrade(5, "Hollow point", GunUpgradeCategory.Ammo, new GunUpgradeEffect(GunAttributes.Zero().WithPower(5f).WithLoudness(2f).WithRecoil(2f)), new Price(5, 0)));
        // Stocks
        upgrades.Add(new GunUpgrade(1, "Solid Stock", GunUpgradeCategory.Stock, new GunUpgradeEffect(GunAttributes.Zero().WithCapacity(1).WithReloadTime(-0.1f).WithFireTime(-0.02f)), new Price(10, 0)));
        // Every stock carries Capacity 1 with negative ReloadTime and FireTime values; Military
        // Stock has the largest reload value at -0.2, Carbon Stock the largest fire-time value at
        // -0.08.
        upgrades.Add(new GunUpgrade(2, "Synthetic Stock", GunUpgradeCategory.Stock, new GunUpgradeEffect(GunAttributes.Zero().WithReloadTime(-0.1f).WithFireTime(-0.01f).WithCapacity(1)), new Price(10, 0)));
        upgrades.Add(new GunUpgrade(3, "Carbon Stock", GunUpgradeCategory.Stock, new GunUpgradeEffect(GunAttributes.Zero().WithFireTime(-0.08f).WithCapacity(1).WithReloadTime(-0.02f)), new Price(10, 0)));
        upgrades.Add(new GunUpgrade(4, "Military Stock", GunUpgradeCategory.Stock, new GunUpgradeEffect(GunAttributes.Zero().WithCapacity(1).WithReloadTime(-0.2f).WithFireTime(-0.04f)), new Price(10, 0)));
        upgrades.Add(new GunUpgrade(5, "Premium Stock", GunUpgradeCategory.Stock, new GunUpgradeEffect(GunAttributes.Zero().WithFireTime(-0.02f).WithCapacity(1).WithReloadTime(-0.1f)), new Price(10, 0)));
        // Muzzle
        upgrades.Add(new GunUpgrade(1, "Basic Muzzle", GunUpgradeCategory.Muzzle, new GunUpgradeEffect(GunAttributes.Zero().WithLoudness(-5f).WithRecoil(-5f)), new Price(10, 0)));
        // Muzzle effects lower both Loudness and Recoil; Military Muzzle at level 4 is the only
        // one where the two differ, -4 against -2.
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
        // MaxZoom values do not rise with level: 1.5, 0.9, 1.2, 0.7, 1.3 for levels 1 to 5.
        upgrades.Add(new GunUpgrade(2, "Upgraded Optics", GunUpgradeCategory.Sight, new GunUpgradeEffect(GunAttributes.Zero().WithMaxZoom(0.9f)), new Price(10, 1000)));
        upgrades.Add(new GunUpgrade(3, "Focused Lens", GunUpgradeCategory.Sight, new GunUpgradeEffect(GunAttributes.Zero().WithMaxZoom(1.2f)), new Price(10, 1000)));
        upgrades.Add(new GunUpgrade(4, "Triple Lens Group", GunUpgradeCategory.Sight, new GunUpgradeEffect(GunAttributes.Zero().WithMaxZoom(0.7f)), new Price(10, 1000)));
        upgrades.Add(new GunUpgrade(5, "Crystal Optics", GunUpgradeCategory.Sight, new GunUpgradeEffect(GunAttributes.Zero().WithMaxZoom(1.3f)), new Price(10, 1000)));
    }


	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Returns the static list itself, not a copy, so a caller that adds, removes or reorders
    /// entries changes the catalogue seen by every instance of this class.
    /// </summary>
    public override List<GunUpgrade> GetAllAvailableUpgrades()
    {
        return upgrades;
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Constant 0.5 whatever upgrades are listed above.
    /// </summary>
    public override float GetPower()
    {
        return 0.5f;
    }

    /// <summary>
    /// Moves armsRoot to readyPos over 0.2 seconds using two separate tweens started back to back,
    /// one for position and one for rotation, which then run together.
    /// </summary>
    public override void ReadyPosition(VoidCallback cb)
    {
        Holoville.HOTween.HOTween.To(armsRoot.transform, 0.2f, new Holoville.HOTween.TweenParms().Prop("position", readyPos.position).OnComplete(() =>
        {
            // cb is invoked with no null check, so callers must pass a delegate; it fires once the
            // position tween completes.
            cb();
        }));

        // Same 0.2 second length as the position tween, so when cb fires the rotation has also
        // reached its target.
        Holoville.HOTween.HOTween.To(armsRoot.transform, 0.2f, new Holoville.HOTween.TweenParms().Prop("rotation", readyPos.rotation));
    }

    /// <summary>
    /// Mirror of ReadyPosition aimed at idlePos, with the same duration and the callback tied to
    /// the position tween.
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
