/*
 * Supplies one shotgun's upgrade catalogue, a fixed power value and the arm-pose tweens, while
 * firing, reload animation and attachment points come from Shotgun. The catalogue is a static
 * list, so all Intimidator instances share it, and GetAllAvailableUpgrades hands it out directly.
 * ReadyPosition and IdlePosition each start a 0.2-second position tween and a 0.2-second rotation
 * tween on armsRoot, then call the supplied callback when the position tween ends.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Intimidator : Shotgun
{
    /// <summary>
    /// Holds 19 entries in four categories: Ammo, Stock and Barrel have five each, and Muzzle has
    /// four. Unlike the sniper catalogue, it has no NightVision or Sight entries. The leading
    /// number restarts at 1 in each category. Effects chain With... calls onto
    /// GunAttributes.Zero(); every Muzzle entry carries negative Loudness and Recoil, from -5 and
    /// -5 at level 1 to -4 and -2 at level 4. Every Barrel entry costs Price(10, 1000).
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

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Returns the shared static list by reference, so edits made by a caller persist for every
    /// Intimidator.
    /// </summary>
    public override List<GunUpgrade> GetAllAvailableUpgrades() {
        return Intimidator.upgrades;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Returns the constant 0.5 whatever the instance or its upgrades.
    /// </summary>
    public override float GetPower()
    {
        return 0.5f;
    }

    /// <summary>
    /// Starts the position and rotation tweens in the same call, both lasting 0.2 seconds, so they
    /// are scheduled to finish together. The targets are copied from readyPos at call time. cb must
    /// not be null, because the completion lambda invokes it without a check.
    /// </summary>
    public override void ReadyPosition(VoidCallback cb)
    {
        // Only this tween carries OnComplete, so cb runs once per ReadyPosition call.
        HOTween.To(armsRoot.transform, 0.2f,
                   new TweenParms()
                   .Prop("position", readyPos.position)
                   .OnComplete(new TweenDelegate.TweenCallback(() => cb())));
        HOTween.To(armsRoot.transform, 0.2f,
                   new TweenParms()
                   .Prop("rotation", readyPos.rotation));
    }

    /// <summary>
    /// Uses the same two-tween pattern as ReadyPosition but aims at idlePos, and the caller learns
    /// that the pose is reached through cb.
    /// </summary>
    public override void IdlePosition(VoidCallback cb)
    {
        HOTween.To(armsRoot.transform, 0.2f,
                   new TweenParms()
                   .Prop("position", idlePos.position)
                   .OnComplete(new TweenDelegate.TweenCallback(() => cb())));
        // The rotation target is idlePos's world rotation, matching the world-space Transform
        // rotation being tweened.
        HOTween.To(armsRoot.transform, 0.2f,
                   new TweenParms()
                   .Prop("rotation", idlePos.rotation));
    }
}
