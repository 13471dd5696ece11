/*
 * Describes a weapon a mission asks for: its type, whether it is optional, whether only one gun
 * may be used, and the least attributes that gun must have. One constructor takes these values
 * directly. The other derives the minimum from a mission: it starts from a zone-specific gun
 * looked up through WeaponsManager.instance and raises stability for some constraint types. Above
 * level 1 it also moves the minimum toward that zone's fully upgraded gun by level, drops night
 * vision for bright or atmosphere-less missions, and rounds the result. WithOneGun can then set
 * the single-gun flag and return the same object for chaining.
 */
using UnityEngine;

public class MissionRequirement
{
    public WeaponType weaponType;
    public bool isOptional;
    public GunAttributes minAttributes;
    public bool oneGunOnly;

    public MissionRequirement( WeaponType wt, bool optional, GunAttributes mAttrs, bool oneGun = false)
    {
        weaponType = wt;
        isOptional = optional;
        minAttributes = mAttrs;
        oneGunOnly = oneGun;
    }
	
	/// <summary>
	/// With the defaults this asks for an optional sniper. WeaponsManager.instance must be set, and
	/// each GetGunForID result is used directly. For a weapon type other than Sniper, Handgun or
	/// Shotgun the minimum stays GunAttributes.Base() until the level steps below.
	/// </summary>
	public MissionRequirement( Mission m, WeaponType wt = WeaponType.Sniper, bool isOpt = true, bool isOneGun = false)
	{
        weaponType = wt;
        isOptional = isOpt;
        oneGunOnly = isOneGun;
		minAttributes = GunAttributes.Base();
		
		//default to sensible value for zone
		if( weaponType == WeaponType.Sniper)
		{
			// Any zone number other than 1, 2 or 3, such as 0 or 4, takes the default branch.
			switch( m.zoneNumber)
			{
				case 1:
					minAttributes = GunAttributes.Copy( WeaponsManager.instance.GetGunForID("k98Sniper").baseAttributes);
					break;
				
				case 2:
					minAttributes = GunAttributes.Copy( WeaponsManager.instance.GetGunForID("RangerSniper").baseAttributes);
					break;
				
				case 3:
					minAttributes = GunAttributes.Copy( WeaponsManager.instance.GetGunForID("Eliminator").baseAttributes);
					break;
				
				default:
					minAttributes = GunAttributes.Copy( WeaponsManager.instance.GetGunForID("SpecialOpsSniper").baseAttributes);
					break;
			}
		}
        else if (weaponType == WeaponType.Handgun)
        {
            // Zones 1 and 2 share one handgun, and zone 3 shares one with every other zone, so the
            // handgun minimum changes only between zone 2 and zone 3.
            switch (m.zoneNumber)
            {
                case 1:
                    minAttributes = GunAttributes.Copy(WeaponsManager.instance.GetGunForID("Punisher").baseAttributes);
                    break;

                case 2:
                    minAttributes = GunAttributes.Copy(WeaponsManager.instance.GetGunForID("Punisher").baseAttributes);
                    break;

                case 3:
                    minAttributes = GunAttributes.Copy(WeaponsManager.instance.GetGunForID("Equalizer").baseAttributes);
                    break;
                
                default:
                    minAttributes = GunAttributes.Copy(WeaponsManager.instance.GetGunForID("Equalizer").baseAttributes);
                    break;
            }
        }
        else if (weaponType == WeaponType.Shotgun)
        {
            // Shotguns pair up the same way: zones 1 and 2 share one, and zone 3 and beyond share
            // another.
            switch (m.zoneNumber)
            {
                case 1:
                    minAttributes = GunAttributes.Copy(WeaponsManager.instance.GetGunForID("Retribution").baseAttributes);
                    break;

                case 2:
                    minAttributes = GunAttributes.Copy(WeaponsManager.instance.GetGunForID("Retribution").baseAttributes);
                    break;

                case 3:
                    minAttributes = GunAttributes.Copy(WeaponsManager.instance.GetGunForID("Intimidator").baseAttributes);
                    break;
                
                default:
                    minAttributes = GunAttributes.Copy(WeaponsManager.instance.GetGunForID("Intimidator").baseAttributes);
                    break;
            }
        }
        //optionally, bump base attributes for no hands/limbs/headshot/ammo
        if (m.missionConstraints != null)
        {
            foreach (MissionConstraint mc in m.missionConstraints)
            {
                // Each matching constraint adds 0.01 stability, so two matching constraints add
                // 0.02; other constraint types leave the minimum unchanged.
                if (mc.missionType == MissionType.LimitedAmmo
                || mc.missionType == MissionType.NoHands
                || mc.missionType == MissionType.NoLimbs
                || mc.missionType == MissionType.OnlyHeadshots)
                {
                    minAttributes += GunAttributes.Zero().WithStability(0.01f);
                    // Holds stability below 1: 0.99 + 0.01 gives 1.0, which is set back to 0.99,
                    // while 0.985 + 0.01 gives 0.995 and stays.
                    if (minAttributes.stability >= 1f)
                    {
                        minAttributes.stability = 0.99f;
                    }
                }
            }
        }
        //we want the min reqs to scale with progression through missions, so lets lerp between base-level and max-level
        if (m.levelNum > 1)
        {
            // Level 2 gives 1/35 ≈ 0.029, level 18 gives 17/35 ≈ 0.486, and level 36 gives exactly
            // 1; higher levels give values above 1.
            float lerpAmount = (m.levelNum - 1f) / 35f;
            GunAttributes maxAttrs = null;
            // The ceiling gun mostly matches the base gun for each zone. For snipers, though, any
            // zone other than 1 or 2 uses Eliminator here, while the base step uses Eliminator
            // only in zone 3 and SpecialOpsSniper otherwise.
            if (m.zoneNumber == 1)
            {
                if (weaponType == WeaponType.Sniper)
                {
                    maxAttrs = GunAttributes.Copy(WeaponsManager.instance.GetGunForID("k98Sniper").GetMaxUpgrades());
                }
                else if (weaponType == WeaponType.Handgun)
                {
                    maxAttrs = GunAttributes.Copy(WeaponsManager.instance.GetGunForID("Punisher").GetMaxUpgrades());
                }
                else if (weaponType == WeaponType.Shotgun)
                {
                    maxAttrs = GunAttributes.Copy(WeaponsManager.instance.GetGunForID("Retribution").GetMaxUpgrades());
                }
            }
            else if (m.zoneNumber == 2)
            {
                if (weaponType == WeaponType.Sniper)
                {
                    maxAttrs = GunAttributes.Copy(WeaponsManager.instance.GetGunForID("RangerSniper").GetMaxUpgrades());
                }
                else if (weaponType == WeaponType.Handgun)
                {
                    maxAttrs = GunAttributes.Copy(WeaponsManager.instance.GetGunForID("Punisher").GetMaxUpgrades());
                }
                else if (weaponType == WeaponType.Shotgun)
                {
                    maxAttrs = GunAttributes.Copy(WeaponsManager.instance.GetGunForID("Retribution").GetMaxUpgrades());
                }
            }
            else
            {
                if (weaponType == WeaponType.Sniper)
                {
                    maxAttrs = GunAttributes.Copy(WeaponsManager.instance.GetGunForID("Eliminator").GetMaxUpgrades());
                }
                else if (weaponType == WeaponType.Handgun)
                {
                    maxAttrs = GunAttributes.Copy(WeaponsManager.instance.GetGunForID("Equalizer").GetMaxUpgrades());
                }
                else if (weaponType == WeaponType.Shotgun)
                {
                    maxAttrs = GunAttributes.Copy(WeaponsManager.instance.GetGunForID("Intimidator").GetMaxUpgrades());
                }
            }
            //now lerp
            if (maxAttrs != null)
            {
                minAttributes = GunAttributes.Lerp(minAttributes, maxAttrs, lerpAmount);
            }

            //finally, if the level is not dark enough, no night vision is required
            if (m.atmosphere != null)
            {
                float darkness = m.atmosphere.darkness;
                if (darkness < 0.1f)
                {
                    minAttributes.nightVisionTime = 0f;
                }
            }
            else
            {
                minAttributes.nightVisionTime = 0f;
            }
            //round any decimals, so output is easier for humans to read
            minAttributes.RoundAnyDecimals();
        }
	}
	
	/// <summary>
	/// Can be chained after either constructor, since it changes this instance rather than building
	/// a new one.
	/// </summary>
	public MissionRequirement WithOneGun()
    {
        oneGunOnly = true;
        return this;
    }
}
