// one level of the game
using System.Collections.Generic;
using UnityEngine;

public class Mission {
		
	public int zoneNumber;
	public bool isComplete;
	public int levelNum;
	public float staminaUsed;
	public string missionID; // use this to lookup stats
	public List<MissionConstraint> missionConstraints;
	public MissionRequirement missionRequirement;
	public MissionReward reward;
	public string instructions; 
	
	public int numZombies;
	public ZombieDifficulty difficulty;
	public float zombieStrength;
	public ZombieSetting setting;
	public ZombieAtmosphere atmosphere;
	public bool shouldShowHangingZombies = false;
	public bool isSkipPreview = false;
				
	public Mission(int zone, int lev, float stam, ZombieDifficulty zd, int numZombs, 
	               ZombieSetting zs, MissionReward rew, 
	               string mid,
	               MissionRequirement reqs = null, List<MissionConstraint> cnstr = null, string inst = null) {
		
		difficulty = zd;
		numZombies = numZombs;
		zoneNumber = zone;
		levelNum = lev;
		staminaUsed = stam;
		// Combines the zone, level, the setting's levelName and mid, so zone 1, level 3 and mid
		// "bZ1P3" give "Z1L3_" + levelName + "_bZ1P3". The mid is what separates missions with
		// equal zone, level and setting.
		missionID = "Z" + zone + "L" + lev + "_" + zs.levelName + "_" + mid;
		missionConstraints = cnstr;
		missionRequirement = reqs;
		reward = rew;
		instructions = inst;
		setting = zs;
		
	}
	
	/// <summary>
	/// The With methods change this same instance and return it, so they can be chained after the
	/// constructor. A later WithAtmosphere replaces any darkness set earlier.
	/// </summary>
	public Mission WithAtmosphere(ZombieAtmosphere at) {
		atmosphere = at;
		return this;
	}
	
	/// <summary>
	/// With no atmosphere yet, a dark one is created; otherwise only the darkness of the existing
	/// one is changed.
	/// </summary>
	public Mission WithDarkness(float dark) {
		if (atmosphere == null) {
			atmosphere = ZombieAtmosphere.Dark(dark);
		} else {
			atmosphere.darkness = dark;
		}
		return this;
	}
	
	public Mission WithRequirement(WeaponType wType, bool optional, GunAttributes attrs) {
		missionRequirement = new MissionRequirement(wType, optional, attrs, false);
		return this;
	}
	
	public Mission WithConstraint(MissionConstraint con) {
		// The constructor leaves this list null when no constraints are passed, so it is created
		// on the first add.
		if (missionConstraints == null) {
			missionConstraints = new List<MissionConstraint>();
		}
		missionConstraints.Add(con);
		return this;
	}
	
	public Mission WithConstraints(List<MissionConstraint> cons) {
		if (missionConstraints == null) {
			missionConstraints = new List<MissionConstraint>();
		}
		missionConstraints.AddRange(cons);
		return this;
	}
	
	public Mission WithRequirementAutogen(WeaponType wt = WeaponType.Sniper, bool isOptional = true, bool isOneGun = false) {
		// Passes this mission to the requirement, so the requirement can draw on fields set before
		// this call.
		missionRequirement = new MissionRequirement(this, wt, isOptional, isOneGun);
		return this;
	}
	
}
