/*
 * Defines a second shotgun with the same upgrade entries as Intimidator, but held in its own
 * static list object, so changing one list does not change the other. It adds a fixed power value
 * and the arm-pose tweens, and inherits firing, attachment points and animation timing from
 * Shotgun. ReadyPosition and IdlePosition each start two 0.2-second tweens on armsRoot, position
 * and rotation, and call the supplied callback when the position tween ends.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Retribution : Shotgun
{
    /// <summary>
    /// Holds 19 entries: five Ammo, five Stock, four Muzzle and five Barrel, with the leading
    /// number restarting at 1 in each category. The Stock entries each chain WithCapacity(1) with
    /// negative ReloadTime and FireTime values; Military Stock, for example, carries ReloadTime
    /// -0.2 and FireTime -0.04. Ammo prices alternate between Price(5, 0) and Price(0, 120), and
    /// every Barrel entry costs Price(10, 1000). The list is static and built once for the type.
    /// </summary>
    protected static List<GunUpgrade> upgrades = new List<GunUpgrade> {
        new GunUpgrade(1, "12 Gauge", GunUpgradeCategory.Ammo,
                       new GunUpgradeEffect(GunAttributes.Zero().WithPower(3f)),
                       new Price(5, 0)),
        new GunUpgrade(2, "Magnum 12", GunUpgradeCategory.Ammo,
                       new GunUpgradeEffect(GunAttributes.Zero().WithPower(4f).WithRecoil(2f)),
                       new Price(0, 120)),
        new GunUpgrade(3, "Buckshot", GunUpgradeCategory.Ammo,
                       new GunUpgradeEffect(GunAttributes.Zero().WithPower(2f).WithLoudness(5f)),
                       new Price(5, 0)),
        new GunUpgrade(4, "8 Pellet", GunUpgradeCategory.Ammo,
                       new GunUpgradeEffect(GunAttributes.Zero().WithPower(4f)),
                       new Price(0, 120)),
        new GunUpgrade(5, "Cut Shell", GunUpgradeCategory.Ammo,
                       new GunUpgradeEffect(GunAttributes.Zero().WithPower(5f).WithLoudness(2f).WithRecoil(2f)),
                       new Price(5, 0)),
        new GunUpgrade(1, "Solid Stock", GunUpgradeCategory.Stock,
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
        new GunUpgrade(1, "Basic Barrel", GunUpgradeCategory.Barrel,
                       new GunUpgradeEffect(GunAttributes.Zero().WithPower(1f).
                                            WithStability(0.03f)),
                       new Price(10, 1000)),
        new GunUpgrade(2, "Hardened Barrel", GunUpgradeCategory.Barrel,
                       new GunUpgradeEffect(GunAttributes.Zero().WithPower(1f).
                                            WithStability(0.03f)),
                       new Price(10, 1000)),
        new GunUpgrade(3, "Fully Rifled", GunUpgradeCategory.Barrel,
                       new GunUpgradeEffect(GunAttributes.Zero().WithPower(1f).
                                            WithStability(0.03f)),
                       new Price(10, 1000)),
        new GunUpgrade(4, "Choke Vented", GunUpgradeCategory.Barrel,
                       new GunUpgradeEffect(GunAttributes.Zero().WithPower(1f).
                                            WithStability(0.02f).WithLoudness(-4f)),
                       new Price(10, 1000)),
        new GunUpgrade(5, "Magnum Barrel", GunUpgradeCategory.Barrel,
                       new GunUpgradeEffect(GunAttributes.Zero().WithPower(1f).
                                            WithStability(0.01f)),
                       new Price(10, 1000))
    };

    private int shotsFired;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Returns the static list itself, so callers share one object; anything they add or remove
    /// stays for all Retribution instances.
    /// </summary>
    public override List<GunUpgrade> GetAllAvailableUpgrades() {
        return Retribution.upgrades;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Returns the fixed 0.5 and reads no state.
    /// </summary>
    public override float GetPower()
    {
        return 0.5f;
    }

    /// <summary>
    /// Tweens armsRoot to readyPos in world space, with position and rotation running side by side
    /// over 0.2 seconds. readyPos is sampled once when the tween parameters are built. cb is
    /// required: the lambda calls it with no null check once the position tween completes.
    /// </summary>
    public override void ReadyPosition(VoidCallback cb)
    {
        HOTween.To(armsRoot.transform, 0.2f,
                   new TweenParms()
                   .Prop("position", readyPos.position)
                   .OnComplete(new TweenDelegate.TweenCallback(() => cb())));
        // This rotation tween is fire-and-forget. Because its length matches the position tween,
        // the pose should be complete when cb runs.
        HOTween.To(armsRoot.transform, 0.2f,
                   new TweenParms()
                   .Prop("rotation", readyPos.rotation));
    }

    /// <summary>
    /// Mirrors ReadyPosition toward idlePos with the same 0.2-second timing and callback rule.
    /// </summary>
    public override void IdlePosition(VoidCallback cb)
    {
        // The OnComplete here is the only path by which cb is called, once per IdlePosition call.
        HOTween.To(armsRoot.transform, 0.2f,
                   new TweenParms()
                   .Prop("position", idlePos.position)
                   .OnComplete(new TweenDelegate.TweenCallback(() => cb())));
        // Rotates to idlePos's world rotation without a completion handler.
        HOTween.To(armsRoot.transform, 0.2f,
                   new TweenParms()
                   .Prop("rotation", idlePos.rotation));
    }
}
