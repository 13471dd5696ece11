using System.Collections.Generic;

/// <summary>
/// A weapon the player owns, with the upgrades bought for it.
/// </summary>
public class WeaponVO
{
	public string weaponID;
	public List<UpgradeVO> upgrades;
}

/// <summary>
/// One bought upgrade; upgradeID is GunUpgrade.GetUpgradeID(), e.g. "Ammo_3".
/// </summary>
public class UpgradeVO
{
	public string upgradeID;
}
