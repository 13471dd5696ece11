/// <summary>
/// None comes first so a new EquipmentFix never reads as WrongAttributes.
/// </summary>
public enum EquipmentFixType {
	None,
	WrongZonePrimary,
	WrongZoneSecondary,
	WrongWeaponPrimary,
	WrongAttributes,
	NoSecondaryGunAllowed
}

public enum WeaponAttributeFix {
	Power,
	Stability,
	MaxZoom,
	ReloadTime,
	FireTime,
	Capacity,
	NightVisionTime,
	Loudness,
	Recoil
}
