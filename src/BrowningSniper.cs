/*
 * Supplies one sniper rifle's shop data and arm motions: a static upgrade catalogue, a fixed power
 * value, and two tweens that move the arms rig. Firing, attachment points and animation timing
 * come from SniperRifle, and this class adds only the catalogue and the pose changes.
 * ReadyPosition and IdlePosition follow the same pattern. Each tweens armsRoot's world position
 * and rotation to a target transform over 0.2 seconds, then invokes the caller's callback once the
 * position tween ends. The catalogue is static, so every BrowningSniper instance reads one shared
 * list object.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class BrowningSniper : SniperRifle
{
    /// <summary>
    /// Holds 29 entries in six categories: Ammo, Stock, NightVision, Barrel and Sight have five
    /// each, and Muzzle has four. The leading number restarts at 1 in each category and counts up
    /// in list order. Each effect chains With... calls onto GunAttributes.Zero(); Jacketed Round,
    /// for example, chains WithPower(4f) and WithRecoil(2f). Values do not rise steadily with the
    /// number: the Sight MaxZoom values run 1.5, 0.9, 1.2, 0.7, 1.3. Ammo prices alternate between
    /// Price(5, 0) and Price(0, 120). Being static, the list is built once per type and shared by
    /// every instance.
    /// </summary>
    protected static List<GunUpgrade> upgrades = new List<GunUpgrade> {
        new GunUpgrade(1, "Big Grain", GunUpgradeCategory.Ammo,
                       new GunUpgradeEffect(GunAttributes.Zero().WithPower(3f)),
                       new Price(5, 0)),
        new GunUpgrade(2, "Jacketed Round", GunUpgradeCategory.Ammo,
                       new GunUpgradeEffect(GunAttributes.Zero().WithPower(4f).WithRecoil(2f)),
                       new Price(0, 120)),
        new GunUpgrade(3, "Core Round", GunUpgradeCategory.Ammo,
                       new GunUpgradeEffect(GunAttributes.Zero().WithPower(2f).WithLoudness(5f)),
                       new Price(5, 0)),
        new GunUpgrade(4, "More Powder", GunUpgradeCategory.Ammo,
                       new GunUpgradeEffect(GunAttributes.Zero().WithPower(4f)),
                       new Price(0, 120)),
        new GunUpgrade(5, "Hollow point", GunUpgradeCategory.Ammo,
                       new GunUpgradeEffect(GunAttributes.Zero().WithPower(5f).WithLoudness(2f).WithRecoil(2f)),
                       new Price(5, 0)),
        new GunUpgrade(1, "Basic Stock", GunUpgradeCategory.Stock,
                       new GunUpgradeEffect(GunAttributes.Zero().WithCapacity(1).WithReloadTime(-0.1f).WithFireTime(-0.02f)),
                       new Price(10, 0)),
        new GunUpgrade(2, "Synthetic Stock", GunUpgradeCategory.Stock,
                       new GunUpgradeEffect(GunAttributes.Zero().WithReloadTime(-0.1f).WithFireTime(-0.01f).WithCapacity(1)),
                       new Price(10, 0)),
        new GunUpgrade(3, "Carbon Stock", GunUpgradeCategory.Stock,
                       new GunUpgradeEffect(GunAttributes.Zero().WithFireTime(-0.08f).WithCapacity(1).WithReloadTime(-0.02f)),
                       new Price(10, 0)),
        new GunUpgrade(4, "Military Stock", GunUpgradeCategory.Stock,
                       new GunUpgradeEffect(GunAttributes.Zero().WithCapacity(1).WithReloadTime(-0.2f).WithFireTime(-0.04f)),
                       new Price(10, 0)),
        new GunUpgrade(5, "Premium Stock", GunUpgradeCategory.Stock,
                       new GunUpgradeEffect(GunAttributes.Zero().WithFireTime(-0.02f).WithCapacity(1).WithReloadTime(-0.1f)),
                       new Price(10, 0)),
        new GunUpgrade(1, "Basic Muzzle", GunUpgradeCategory.Muzzle,
                       new GunUpgradeEffect(GunAttributes.Zero().WithLoudness(-5f).WithRecoil(-5f)),
                       new Price(10, 0)),
        new GunUpgrade(2, "Clamped Muzzle", GunUpgradeCategory.Muzzle,
                       new GunUpgradeEffect(GunAttributes.Zero().WithLoudness(-4f).WithRecoil(-4f)),
                       new Price(10, 0)),
        new GunUpgrade(3, "Braked Muzzle", GunUpgradeCategory.Muzzle,
                       new GunUpgradeEffect(GunAttributes.Zero().WithLoudness(-3f).WithRecoil(-3f)),
                       new Price(10, 0)),
        new GunUpgrade(4, "Military Muzzle", GunUpgradeCategory.Muzzle,
                       new GunUpgradeEffect(GunAttributes.Zero().WithLoudness(-4f).WithRecoil(-2f)),
                       new Price(10, 0)),
        new GunUpgrade(1, "Basic Vision", GunUpgradeCategory.NightVision,
                       new GunUpgradeEffect(GunAttributes.Zero().WithNightVision(30f)),
                       new Price(10, 1000)),
        new GunUpgrade(2, "Larger Battery", GunUpgradeCategory.NightVision,
                       new GunUpgradeEffect(GunAttributes.Zero().WithNightVision(25f)),
                       new Price(10, 1000)),
        new GunUpgrade(3, "Extra Battery", GunUpgradeCategory.NightVision,
                       new GunUpgradeEffect(GunAttributes.Zero().WithNightVision(25f)),
                       new Price(10, 1000)),
        new GunUpgrade(4, "Alkaline", GunUpgradeCategory.NightVision,
                       new GunUpgradeEffect(GunAttributes.Zero().WithNightVision(26f)),
                       new Price(10, 1000)),
        new GunUpgrade(5, "Lithium", GunUpgradeCategory.NightVision,
                       new GunUpgradeEffect(GunAttributes.Zero().WithNightVision(24f)),
                       new Price(10, 1000)),
        new GunUpgrade(1, "Smooth Bore", GunUpgradeCategory.Barrel,
                       new GunUpgradeEffect(GunAttributes.Zero().WithPower(1f).
                                            WithStability(0.03f)),
                       new Price(10, 1000)),
        new GunUpgrade(2, "Rifled Bore", GunUpgradeCategory.Barrel,
                       new GunUpgradeEffect(GunAttributes.Zero().WithPower(1f).
                                            WithStability(0.03f)),
                       new Price(10, 1000)),
        new GunUpgrade(3, "Polygonal Bore", GunUpgradeCategory.Barrel,
                       new GunUpgradeEffect(GunAttributes.Zero().WithPower(1f).
                                            WithStability(0.03f)),
                       new Price(10, 1000)),
        new GunUpgrade(4, "Carbon Fiber", GunUpgradeCategory.Barrel,
                       new GunUpgradeEffect(GunAttributes.Zero().WithPower(1f).
                                            WithStability(0.02f).WithLoudness(-4f)),
                       new Price(10, 1000)),
        new GunUpgrade(5, "Rifled Carbon", GunUpgradeCategory.Barrel,
                       new GunUpgradeEffect(GunAttributes.Zero().WithPower(1f).
                                            WithStability(0.01f)),
                       new Price(10, 1000)),
        new GunUpgrade(1, "Basic Sight", GunUpgradeCategory.Sight,
                       new GunUpgradeEffect(GunAttributes.Zero().WithMaxZoom(1.5f)),
                       new Price(10, 1000)),
        new GunUpgrade(2, "Upgraded Optics", GunUpgradeCategory.Sight,
                       new GunUpgradeEffect(GunAttributes.Zero().WithMaxZoom(0.9f)),
                       new Price(10, 1000)),
        new GunUpgrade(3, "Focused Lens", GunUpgradeCategory.Sight,
                       new GunUpgradeEffect(GunAttributes.Zero().WithMaxZoom(1.2f)),
                       new Price(10, 1000)),
        new GunUpgrade(4, "Triple Lens Group", GunUpgradeCategory.Sight,
                       new GunUpgradeEffect(GunAttributes.Zero().WithMaxZoom(0.7f)),
                       new Price(10, 1000)),
        new GunUpgrade(5, "Crystal Optics", GunUpgradeCategory.Sight,
                       new GunUpgradeEffect(GunAttributes.Zero().WithMaxZoom(1.3f)),
                       new Price(10, 1000))
    };

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Hands out the static list itself rather than a copy. Any change a caller makes to it is
    /// therefore seen by every BrowningSniper and by later calls.
    /// </summary>
    public override List<GunUpgrade> GetAllAvailableUpgrades() {
        return BrowningSniper.upgrades;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Returns the constant 0.5 for every instance; this method reads neither the upgrade list nor
    /// any field.
    /// </summary>
    public override float GetPower()
    {
        return 0.5f;
    }

    /// <summary>
    /// Moves the arms to the ready pose by starting two 0.2-second tweens on armsRoot's transform
    /// in the same call. The targets are read from readyPos when the call is made, so moving
    /// readyPos afterwards does not redirect a running tween. cb must be non-null because the
    /// completion lambda calls it directly; it fires once, when the position tween finishes.
    /// </summary>
    public override void ReadyPosition(VoidCallback cb)
    {
        HOTween.To(armsRoot.transform, 0.2f,
                   new TweenParms()
                   .Prop("position", readyPos.position)
                   .OnComplete(new TweenDelegate.TweenCallback(() => cb())));
        // The rotation tween has no completion handler. It has the same duration as the position
        // tween and starts with it, so both are scheduled to end together, and cb marks the whole
        // pose as reached.
        HOTween.To(armsRoot.transform, 0.2f,
                   new TweenParms()
                   .Prop("rotation", readyPos.rotation));
    }

    /// <summary>
    /// Mirrors ReadyPosition but aims at idlePos, with the same two 0.2-second tweens and cb
    /// invoked when the position tween completes.
    /// </summary>
    public override void IdlePosition(VoidCallback cb)
    {
        // idlePos.position is in world space, as is the Transform "position" property being
        // tweened, so the arms end on idlePos whatever their parent is.
        HOTween.To(armsRoot.transform, 0.2f,
                   new TweenParms()
                   .Prop("position", idlePos.position)
                   .OnComplete(new TweenDelegate.TweenCallback(() => cb())));
        // The rotation likewise targets idlePos's world rotation and leaves the callback to the
        // position tween.
        HOTween.To(armsRoot.transform, 0.2f,
                   new TweenParms()
                   .Prop("rotation", idlePos.rotation));
    }
}
