/// <summary>
/// GunUpgrade sorts by this order; its names are part of saved upgrade IDs ("Ammo_3").
/// </summary>
public enum GunUpgradeCategory {
	Ammo,
	Stock,
	Muzzle,
	NightVision,
	Barrel,
	Sight
}

public enum GunSound {
	FullReload,
	BetweenShotReload
}
