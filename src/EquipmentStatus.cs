/*
 * Decides whether a loadout of a primary gun, an optional secondary gun and an optional mission
 * requirement can be played in a given zone, and what should change. The constructor stores its
 * inputs, reads the primary's upgraded attributes and runs CalcStatus once, so every getter
 * returns results fixed at construction. CalcStatus walks an ordered series of checks and stops at
 * the first failure, filling the shared fix, message and flags; CheckAttributes writes into that
 * same fix. Later changes to the guns or the requirement are not seen unless a new instance is
 * built.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Describes what the player must change; which fields matter depends on fixType, such as
/// zoneNeeded for zone fixes, or attributeFix and fixAmountNeeded for attribute fixes.
/// </summary>
public class EquipmentFix {

	public EquipmentFixType fixType;
	public int zoneNeeded;
	public WeaponType weaponTypeNeededPrimary;
	public WeaponType weaponTypeNeededSecondary;
	public WeaponAttributeFix attributeFix;
	public float fixAmountNeeded;
	public GunAttributes minAttributes;
	/// <summary>
	/// Count of failing attributes from CheckAttributes; attributeFix and fixAmountNeeded describe
	/// only the last one found.
	/// </summary>
	public int fixesNeeded;

}

public class EquipmentStatus {

	private MissionRequirement requirement;
	private Gun primaryGun;
	private Gun secondaryGun;
	private GunAttributes primaryAttributes;
	private int zone;
	/// <summary>
	/// These flags keep their false default unless a check sets them, so the ready path leaves
	/// fixesRec and fixesReq false.
	/// </summary>
	private bool canPlay;
	private bool fixesRec;
	private bool fixesReq;
	private string message;
	private EquipmentFix fix;

	public EquipmentStatus( MissionRequirement req, Gun pr, Gun sec, int zone ) {
		this.requirement = req;
		this.primaryGun = pr;
		this.secondaryGun = sec; // can be null.
		this.zone = zone;
		primaryAttributes = primaryGun.GetAttributesWithUpgrades();

		CalcStatus();
	}

	private EquipmentFix CheckAttributes( GunAttributes min, GunAttributes have, bool isRequired = false ) {

		// Writes into the fix field that CalcStatus created rather than a new object, so the
		// caller gets back the same instance; the count restarts at zero on each call.
		fix.fixesNeeded = 0;

		// Loudness, recoil, fire time and reload time fail when above the minimum; the other
		// attributes fail when below it. Each failure overwrites message, so the last failing
		// check in this order supplies the text.
		if ( have.loudness > min.loudness ) {
			fix.fixesNeeded++;
			fix.fixType = EquipmentFixType.WrongAttributes;
			fix.attributeFix = WeaponAttributeFix.Loudness;
			fix.fixAmountNeeded = min.loudness;
			message = "Loudness " + min.loudness.ToString( "n0" ) + "m needed";
		} 
		if ( have.recoil > min.recoil ) {
			fix.fixesNeeded++;
			fix.fixType = EquipmentFixType.WrongAttributes;
			fix.attributeFix = WeaponAttributeFix.Recoil;
			fix.fixAmountNeeded = min.recoil;
			message = "Recoil " + min.recoil.ToString( "n1" ) + " needed";
		}
		if ( have.stability < min.stability ) {
			fix.fixesNeeded++;
			fix.fixType = EquipmentFixType.WrongAttributes;
			fix.attributeFix = WeaponAttributeFix.Stability;
			fix.fixAmountNeeded = min.stability;
			// Stability is shown as a percentage: 0.85 gives "85.0% needed".
			message = "Stability " + (min.stability*100f).ToString( "n1" ) + "% needed";
		}
		if ( have.maxZoom < min.maxZoom ) {
			fix.fixesNeeded++;
			fix.fixType = EquipmentFixType.WrongAttributes;
			fix.attributeFix = WeaponAttributeFix.MaxZoom;
			fix.fixAmountNeeded = min.maxZoom;
			message = "Max Zoom " + min.maxZoom.ToString( "n1" ) + "X needed";
		}
		if ( have.nightVisionTime < min.nightVisionTime ) {
			fix.fixesNeeded++;
			fix.fixType = EquipmentFixType.WrongAttributes;
			fix.attributeFix = WeaponAttributeFix.NightVisionTime;
			fix.fixAmountNeeded = min.nightVisionTime;
			message = "Night Vision " + min.nightVisionTime.ToString( "n1" ) + "s needed";
		}
		if ( have.capacity < min.capacity ) {
			fix.fixesNeeded++;
			fix.fixType = EquipmentFixType.WrongAttributes;
			fix.attributeFix = WeaponAttributeFix.Capacity;
			fix.fixAmountNeeded = min.capacity;
			message = "Capacity " + min.capacity.ToString( "n0" ) + " needed";
		}
		if ( have.fireTime > min.fireTime ) {
			fix.fixesNeeded++;
			fix.fixType = EquipmentFixType.WrongAttributes;
			fix.attributeFix = WeaponAttributeFix.FireTime;
			fix.fixAmountNeeded = min.fireTime;
			message = "Fire Time " + min.fireTime.ToString( "n2" ) + "s needed";
		}
		if ( have.reloadTime > min.reloadTime ) {
			fix.fixesNeeded++;
			fix.fixType = EquipmentFixType.WrongAttributes;
			fix.attributeFix = WeaponAttributeFix.ReloadTime;
			fix.fixAmountNeeded = min.reloadTime;
			message = "Reload " + min.reloadTime.ToString( "n1" ) + "s needed";
		}
		if ( have.power < min.power ) {
			fix.fixesNeeded++;
			fix.fixType = EquipmentFixType.WrongAttributes;
			fix.attributeFix = WeaponAttributeFix.Power;
			fix.fixAmountNeeded = min.power;
			message = "Power " + min.power.ToString( "n0" ) + " needed";
		}

		// For example, loudness and power both failing give "Power 120 needed & 1 more".
		if ( fix.fixesNeeded > 1 )
			message += " & " + (fix.fixesNeeded-1) + " more";

		fix.minAttributes = min;

		return fix;
	}

	/// <summary>
	/// Order of checks: primary zone, then required or preferred weapon type and attributes, then
	/// the one-gun rule, then the secondary's zone; the first failure returns, so later problems go
	/// unreported.
	/// </summary>
	private void CalcStatus() {
		fix = new EquipmentFix();

		List<int> primaryZones = new List<int>( primaryGun.validZones );
		// Check to make sure primary gun is valid for this zone:
		if ( primaryZones.Contains( zone ) == false ) {
			fixesReq = true;
			canPlay = false;
			message = "Gun not valid for this zone";
			fix.fixType = EquipmentFixType.WrongZonePrimary;
			fix.zoneNeeded = zone;
			// Without a requirement, the current primary's own type is reported as the type
			// needed.
			fix.weaponTypeNeededPrimary = requirement != null ? requirement.weaponType : primaryGun.weaponType;
			return;
		}

		// Make sure primary meets preferred specs:
		if ( requirement != null ) {
			// Required gun:
			fix.zoneNeeded = zone;
			fix.weaponTypeNeededPrimary = requirement.weaponType;
			if ( requirement.isOptional == false ) {
				if ( requirement.weaponType != primaryGun.weaponType ) {
					fix.fixType = EquipmentFixType.WrongWeaponPrimary;
					fix.weaponTypeNeededPrimary = requirement.weaponType;

					fixesReq = true;
					canPlay = false;
					message = requirement.weaponType.ToString() + " needed";
					return;
				} else {
					// CheckAttributes returns this same fix object, so zoneNeeded and the weapon
					// type set above are kept.
					fix = CheckAttributes( requirement.minAttributes, primaryAttributes );
					// When no attribute fails, fixType is left unchanged and the checks go on to
					// the one-gun rule.
					if ( fix.fixType == EquipmentFixType.WrongAttributes ) {
						fixesReq = true;
						canPlay = false;
						return;
					}
				}
			} else {
				// Preferred gun:
				if ( requirement.weaponType != primaryGun.weaponType ) {
					fix.fixType = EquipmentFixType.WrongWeaponPrimary;
					fix.weaponTypeNeededPrimary = requirement.weaponType;
					
					// A preferred-weapon mismatch still allows play and only recommends the
					// change.
					fixesReq = false;
					fixesRec = true;
					canPlay = true;
					message = requirement.weaponType.ToString() + " recommended";
					return;
				} else {
					fix = CheckAttributes( requirement.minAttributes, primaryAttributes );
					if ( fix.fixType == EquipmentFixType.WrongAttributes ) {
						fixesReq = false;
						fixesRec = true;
						canPlay = true;
						return;
					}
				}
			}

			// No secondary gun option:
			if ( secondaryGun != null && requirement.oneGunOnly ) {
				fixesReq = false;
				canPlay = true;
				fixesRec = true;
				message = "No secondary gun allowed for this mission";
				fix.fixType = EquipmentFixType.NoSecondaryGunAllowed;
				fix.zoneNeeded = zone;
				return;
			}
		}

		// The secondary's zone is checked whether or not there is a requirement.
		if ( secondaryGun != null ) {
			List<int> secondaryZones = new List<int>( secondaryGun.validZones );
			if ( secondaryZones.Contains( zone ) == false ) {
				fixesReq = false;
				canPlay = true;
				fixesRec = true;
				message = "Secondary gun not valid for this zone";
				fix.fixType = EquipmentFixType.WrongZoneSecondary;
				fix.zoneNeeded = zone;
				return;
			}
		}

		// Made all the checks: can play!
		canPlay = true;
		message = "Ready To Play!";

	}

	public EquipmentFix GetFix() {
		return fix;
	}

	public bool CanPlay() {
		return canPlay;
	}

	public bool IsFixesRecommended() {
		return fixesRec;
	}

	public bool IsFixesRequired() {
		return fixesReq;
	}

	public string GetMessage() {
		return message;
	}

}
