/*
 * Builds zone 2's mission content in three forms: a fixed 15-step normal progression, a seeded
 * 100-mission free play series, and a list of themed special series. Each mission is tuned by
 * chaining WithConstraint, WithConstraints, WithDarkness or WithRequirementAutogen onto the new
 * Mission, and the chained result is what gets added. MultiMS and SingleMS, inherited from
 * MissionsZone, wrap those missions into named series. Each call constructs new Mission objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionsZone2 : MissionsZone {
	/// <summary>
	/// Missions are added in play order, numbered 1 to 15, and the list order and the numbers are
	/// kept in step by hand. Only the last mission rises to Hard, and mission 10's id uses a "c"
	/// prefix instead of "b".
	/// </summary>
	public override MissionSeries CreateNormalMissionSeries() {
		var missions = new List<Mission>();

		missions.Add (new Mission (2, 1, 1f, ZombieDifficulty.Medium, 2, CommonZombieSettings.Snow1, R (2, 1, 1), "bZ2P1"));
		missions.Add (new Mission (2, 2, 1f, ZombieDifficulty.Medium, 3, CommonZombieSettings.City1, R (2, 1, 1), "bZ2P2"));
		
		missions.Add (new Mission (2, 3, 1f, ZombieDifficulty.Medium, 2, CommonZombieSettings.Tree1, R (3, 1, 1), "bZ2P3").WithConstraint(MissionConstraint.OnlyHeadshots()));
		missions.Add (new Mission (2, 4, 1f, ZombieDifficulty.Medium, 2, CommonZombieSettings.Snow2, R (5,30, 10),"bZ2P4").WithDarkness(0.9f));
		
		missions.Add (new Mission (2, 5, 1f, ZombieDifficulty.Medium, 5, CommonZombieSettings.CityAlley, R (3,30, 10),"bZ2P5").WithConstraint(MissionConstraint.KillNumZoms(3)));
		missions.Add (new Mission (2, 6, 1f, ZombieDifficulty.Medium, 2, CommonZombieSettings.Snow3, R (4, 50, 10), "bZ2P6").WithConstraint (MissionConstraint.NoHands ()));
		missions.Add (new Mission (2, 7, 1f, ZombieDifficulty.Medium, 2, CommonZombieSettings.CityPerch, R (4,  80, 10),"bZ2P7").WithConstraint(MissionConstraint.TimeLimit(30f)));
		missions.Add (new Mission (2, 8, 1f, ZombieDifficulty.Medium, 1, CommonZombieSettings.TreeEasier, R (6,80, 10),"bZ2P8").WithConstraint(MissionConstraint.NoLimbs()));
		
		missions.Add (new Mission (2, 9, 1f, ZombieDifficulty.Medium, 3, CommonZombieSettings.TreeInHouse, R (5, 100, 10), "bZ2P9"));
		missions.Add (new Mission (2, 10, 1f, ZombieDifficulty.Medium, 6, CommonZombieSettings.SnowInHouse, R (6,80, 10),"cZ2P10").WithConstraints(MissionConstraint.Survival(35f)));
		missions.Add (new Mission (2, 11, 1f, ZombieDifficulty.Medium, 3, CommonZombieSettings.City1,R (5, 80, 10),"bZ2P11").WithConstraint(MissionConstraint.AmmoLimit(10f)));
		// Multiple wraps TimeLimit(45) and KillNumZoms(3) into a single argument for
		// WithConstraints.
		missions.Add (new Mission (2, 12, 1f, ZombieDifficulty.Medium, 5, CommonZombieSettings.Snow1,R (4, 80, 10),"bZ2P12").WithConstraints(MissionConstraint.Multiple(new MissionConstraint[]{MissionConstraint.TimeLimit(45f),MissionConstraint.KillNumZoms(3)})));
		missions.Add (new Mission (2, 13, 1f, ZombieDifficulty.Medium, 4, CommonZombieSettings.TreeTop,R (4, 80, 10),"bZ2P13"));
		missions.Add (new Mission (2, 14, 1f, ZombieDifficulty.Medium, 4, CommonZombieSettings.Snow3,R (7, 80, 10),"bZ2P14").WithDarkness(0.9f));
		missions.Add (new Mission (2, 15, 1f, ZombieDifficulty.Hard, 4, CommonZombieSettings.CityAlley,R (8, 80, 10),"bZ2P15"));
		MissionSeries missionSeries = new MissionSeries (MissionSeriesType.NormalProgress, 2, missions, "Zone 2 Series");
		
		return missionSeries;
	}
	
	public override MissionSeries CreateGrindMissionSeries () {
		// The fixed seed makes the 100 free play missions identical on every run. Each iteration
		// draws from rand in a set order: zombie count, then GetZone2Setting, then the two R
		// arguments. Reordering or adding a draw therefore changes every later mission.
		var rand = new System.Random(427984);
		var missions = new List<Mission>();
		for(int i = 0; i < 100; i++) {
			// Both bounds are truncated lerps over i/100. At i=0 the min is 1 and the max 2; at
			// i=50 the min is 3 and the max 4 (4.5 truncated); at i=99 the min is 4 (4.96) and the
			// max 6 (6.95).
			int minZomsExtra = (int) Mathf.Lerp(1, 5, i / (100f));
			int maxZomsExtra = (int) Mathf.Lerp(2, 7, i / (100f));
			// Next's upper bound is exclusive, hence maxZomsExtra + 1, so i=0 yields 1 or 2.
			// Integer division in 1+i/10 groups missions ten at a time: i 0–9 gives 1 and i 90–99
			// gives 10. Difficulty switches to Hard at i=50. Next(0,3) draws 0 to 2, Next(30,51)
			// draws 30 to 50, and the ids run from Z2GR0 to Z2GR99.
			missions.Add(new Mission(2, (1+i / 10), 1, (i < 50) ? ZombieDifficulty.Medium : ZombieDifficulty.Hard, rand.Next(minZomsExtra, maxZomsExtra + 1), CommonZombieSettings.GetZone2Setting(rand), R(rand.Next(0,3), rand.Next(30,51), 0), "Z2GR" + i));
		}
		
		MissionSeries missionSeries = new MissionSeries (MissionSeriesType.Grind, 2, missions, "Free Play Missions");
		
		return missionSeries;
	}
	
	/// <summary>
	/// Returns the series in the order added: Night Ops, Massacre, Survive, Timed, Sniper,
	/// Handguns, Shotguns, Limbs. Mission ids such as NOPS1, sv1 and tmd are also used by zone 3's
	/// specials.
	/// </summary>
	public override List<MissionSeries> CreateSpecials () {
		var seriesSpecials = new List<MissionSeries>();
		
		// Darkness climbs from 0.85 to 0.96 across the four missions while difficulty goes from
		// Easy to Hard.
		seriesSpecials.Add(MultiMS(2, "Night Ops",
								new Mission(2, 1, 1.5f, ZombieDifficulty.Easy, 3, CommonZombieSettings.Snow1, R(2, 10, 0), "NOPS1").WithDarkness(0.85f),
								new Mission(2, 2, 1.5f, ZombieDifficulty.Easy, 4, CommonZombieSettings.City1, R(3,10,0), "NOPS2").WithDarkness(0.88f),
								new Mission(2, 3, 1.5f, ZombieDifficulty.Medium, 4, CommonZombieSettings.TreeEasier, R(4,10,0),"NOPS3").WithDarkness(0.92f),
								new Mission(2, 4, 1.5f, ZombieDifficulty.Hard, 3, CommonZombieSettings.Snow3, R(5,10,0), "NOPS4").WithDarkness(0.96f))
		);
		
		seriesSpecials.Add (SingleMS (2, new Mission(2,5, 1.5f, ZombieDifficulty.Easy, 8, CommonZombieSettings.Snow1, R(5,10,100), "ueauoa").WithRequirementAutogen(WeaponType.Sniper,true,false), "Massacre"));
		
		// The survival time rises through 30, 40, 45 and 50 seconds as the zombie count grows from
		// 3 to 5.
		seriesSpecials.Add(MultiMS(2, "Survive", 
								new Mission(2, 1, 1.5f, ZombieDifficulty.Easy, 3, CommonZombieSettings.TreeInHouse, R(2, 10, 100),"sv1").WithConstraints(MissionConstraint.Survival(30f)),
								new Mission(2, 2, 1.5f, ZombieDifficulty.Medium, 3, CommonZombieSettings.SnowInHouse, R(4,10,100),"sv2").WithConstraints(MissionConstraint.Survival(40f)),
								new Mission(2, 3, 1.5f, ZombieDifficulty.Medium, 4, CommonZombieSettings.TreeTop, R(5,10,100),"sv3").WithConstraints(MissionConstraint.Survival(45f)),
								new Mission(2, 4, 1.5f, ZombieDifficulty.Medium, 5, CommonZombieSettings.Snow2, R(7, 10, 100),"sv4").WithConstraints(MissionConstraint.Survival(50f)))
		);
		
		seriesSpecials.Add(SingleMS(2, new Mission(2, 6, 1.5f, ZombieDifficulty.Easy, 3, CommonZombieSettings.TreeEasier, R(6, 10, 100),"tmd").WithConstraint(MissionConstraint.TimeLimit(40f)), "Timed"));
		
		// All four missions share the CityPerch setting and a 60 second limit; only the
		// difficulty, the zombie count and the first R argument change.
		seriesSpecials.Add(MultiMS(2, "Sniper", 
								new Mission(2, 1, 1.5f, ZombieDifficulty.Easy, 3, CommonZombieSettings.CityPerch, R(3, 10, 100),"sn1").WithConstraint(MissionConstraint.TimeLimit(60f)),
								new Mission(2, 2, 1.5f, ZombieDifficulty.Medium, 3, CommonZombieSettings.CityPerch, R(4, 10, 100),"sn2").WithConstraint(MissionConstraint.TimeLimit(60f)),
								new Mission(2, 3, 1.5f, ZombieDifficulty.Medium, 4, CommonZombieSettings.CityPerch, R(5, 10, 100),"sn3").WithConstraint(MissionConstraint.TimeLimit(60f)),
								new Mission(2, 4, 1.5f, ZombieDifficulty.Medium, 5, CommonZombieSettings.CityPerch, R(6, 10, 100),"sn4").WithConstraint(MissionConstraint.TimeLimit(60f)))
		);
		
		// These use the BusHill1, Desert1 and YosemiteEasier settings, none of which appear in
		// this zone's normal series.
		seriesSpecials.Add (MultiMS (2, "Handguns", 
								new Mission(2, 1, 1.5f, ZombieDifficulty.Easy, 3, CommonZombieSettings.BusHill1, R(3, 10, 100),"hg1").WithRequirementAutogen(WeaponType.Handgun,false,true),
								new Mission(2, 2, 1.5f, ZombieDifficulty.Easy, 4, CommonZombieSettings.Desert1, R(3,10,100),"hg2").WithRequirementAutogen(WeaponType.Handgun,false,true),
								new Mission(2, 3, 1.5f, ZombieDifficulty.Medium, 3, CommonZombieSettings.YosemiteEasier, R(5,10,100),"hg3").WithRequirementAutogen(WeaponType.Handgun,false,true),
								new Mission(2, 4, 1.5f, ZombieDifficulty.Medium, 4, CommonZombieSettings.BusHill1, R(6,10,100),"hg4").WithRequirementAutogen(WeaponType.Handgun,false,true))
		);
		
		seriesSpecials.Add (MultiMS (2, "Shotguns", 
								new Mission(2, 1, 1.5f, ZombieDifficulty.Easy, 3, CommonZombieSettings.Snow1, R(4, 10, 100),"sg1").WithRequirementAutogen(WeaponType.Shotgun,false,true),
								new Mission(2, 2, 1.5f, ZombieDifficulty.Easy, 4, CommonZombieSettings.City1, R(5,10,100),"sg2").WithRequirementAutogen(WeaponType.Shotgun,false,true),
								new Mission(2, 3, 1.5f, ZombieDifficulty.Medium, 3, CommonZombieSettings.Tree1, R(6,10,100),"sg3").WithRequirementAutogen(WeaponType.Shotgun,false,true),
								new Mission(2, 4, 1.5f, ZombieDifficulty.Medium, 4, CommonZombieSettings.Snow2, R(7,10,100),"sg4").WithRequirementAutogen(WeaponType.Shotgun,false,true))
		);
		
		// Mission numbers here run 10 to 13 instead of 1 to 4, and each mission chains both
		// NoLimbs and a WeaponType.Sniper requirement.
		seriesSpecials.Add (MultiMS (2, "Limbs", 
								new Mission(2, 10, 1.5f, ZombieDifficulty.Easy, 1, CommonZombieSettings.TreeEasier, R(5, 10, 100),"lm1").WithConstraint(MissionConstraint.NoLimbs()).WithRequirementAutogen(WeaponType.Sniper,true,false),
								new Mission(2, 11, 1.5f, ZombieDifficulty.Easy, 3, CommonZombieSettings.Snow1, R(6,10,100),"lm2").WithConstraint(MissionConstraint.NoLimbs()).WithRequirementAutogen(WeaponType.Sniper,true,false),
								new Mission(2, 12, 1.5f, ZombieDifficulty.Medium, 2, CommonZombieSettings.CityAlley, R(8,10,100),"lm3").WithConstraint(MissionConstraint.NoLimbs()).WithRequirementAutogen(WeaponType.Sniper,true,false),
								new Mission(2, 13, 1.5f, ZombieDifficulty.Medium, 4, CommonZombieSettings.Snow3, R(10,10,100),"lm4").WithConstraint(MissionConstraint.NoLimbs()).WithRequirementAutogen(WeaponType.Sniper,true,false))
			);
		
		return seriesSpecials;
	}
}
