/*
 * Builds zone 3's mission content in three forms: a 16-mission normal progression at Hard and
 * VeryHard, a reproducible 100-mission free play series, and a list of themed special series. The
 * layout matches the zone 2 builder but starts at higher difficulties and passes larger first
 * values to R. The grind series depends on the exact sequence of random draws, including any made
 * inside CommonZombieSettings.GetZone3Setting.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionsZone3 : MissionsZone {
	/// <summary>
	/// Sixteen missions, one more than zone 2. All are Hard except 15 and 16, which are VeryHard.
	/// </summary>
	public override MissionSeries CreateNormalMissionSeries() {
		var missions = new List<Mission>();
		
		missions.Add (new Mission (3, 1, 1f, ZombieDifficulty.Hard, 2, CommonZombieSettings.Tiki1, R (3, 1, 1), "bZ3P1"));
		missions.Add (new Mission (3, 2, 1f, ZombieDifficulty.Hard, 3, CommonZombieSettings.Forest1, R (3, 1, 1), "bZ3P2"));
		
		missions.Add (new Mission (3, 3, 1f, ZombieDifficulty.Hard, 2, CommonZombieSettings.OpenRocky1, R (4, 1, 1), "bZ3P3").WithConstraint(MissionConstraint.OnlyHeadshots()));
		missions.Add (new Mission (3, 4, 1f, ZombieDifficulty.Hard, 2, CommonZombieSettings.Tiki2, R (5,30, 10),"bZ3P4").WithDarkness(0.9f));

		missions.Add (new Mission (3, 5, 1f, ZombieDifficulty.Hard, 5, CommonZombieSettings.OpenRocky2, R (4,30, 10),"bZ3P5").WithConstraint(MissionConstraint.KillNumZoms(3)));
		missions.Add (new Mission (3, 6, 1f, ZombieDifficulty.Hard, 2, CommonZombieSettings.Forest2, R (5, 50, 10), "bZ3P6").WithConstraint (MissionConstraint.NoHands ()));
		missions.Add (new Mission (3, 7, 1f, ZombieDifficulty.Hard, 2, CommonZombieSettings.OpenRockyPlatformFar, R (6,  80, 10),"bZ3P7").WithConstraint(MissionConstraint.TimeLimit(30f)));
		missions.Add (new Mission (3, 8, 1f, ZombieDifficulty.Hard, 1, CommonZombieSettings.Forest3, R (7,80, 10),"bZ3P8").WithConstraint(MissionConstraint.NoLimbs()));
		
		missions.Add (new Mission (3, 9, 1f, ZombieDifficulty.Hard, 3, CommonZombieSettings.Tiki1, R (4, 100, 10), "bZ3P9"));
		// Mission 10 requires surviving 40 seconds, five more than its zone 2 counterpart.
		missions.Add (new Mission (3, 10, 1f, ZombieDifficulty.Hard, 6, CommonZombieSettings.TikiInHouse, R (6,80, 10),"cZ3P10").WithConstraints(MissionConstraint.Survival(40f)));
		missions.Add (new Mission (3, 11, 1f, ZombieDifficulty.Hard, 3, CommonZombieSettings.Forest1,R (7, 80, 10),"bZ3P11").WithConstraint(MissionConstraint.AmmoLimit(10f)));
		missions.Add (new Mission (3, 12, 1f, ZombieDifficulty.Hard, 5, CommonZombieSettings.TikiPlatform,R (6, 80, 10),"bZ3P12").WithConstraints(MissionConstraint.Multiple(new MissionConstraint[]{MissionConstraint.TimeLimit(45f),MissionConstraint.KillNumZoms(3)})));
		missions.Add (new Mission (3, 13, 1f, ZombieDifficulty.Hard, 4, CommonZombieSettings.Forest2,R (5, 80, 10),"bZ3P13"));
		missions.Add (new Mission (3, 14, 1f, ZombieDifficulty.Hard, 4, CommonZombieSettings.Forest1,R (8, 80, 10),"bZ3P14").WithDarkness(0.9f));
		missions.Add (new Mission (3, 15, 1f, ZombieDifficulty.VeryHard, 4, CommonZombieSettings.Tiki2,R (12, 80, 10),"bZ3P15"));
		// Mission 16 stacks darkness 0.9 with a combined 60 second limit and kill-count
		// constraint. It passes 25 as the first R argument, the largest in this series.
		missions.Add (new Mission (3, 16, 1f, ZombieDifficulty.VeryHard, 4, CommonZombieSettings.OpenRockyPlatformFar,R (25, 80, 10),"bZ3P15").WithDarkness(0.9f).WithConstraints(MissionConstraint.Multiple(new MissionConstraint[]{MissionConstraint.TimeLimit(60f),MissionConstraint.KillNumZoms(3)})));
		MissionSeries missionSeries = new MissionSeries (MissionSeriesType.NormalProgress, 3, missions, "Zone 3 Series");
		
		return missionSeries;
	}
	
	public override MissionSeries CreateGrindMissionSeries () {
		// Seeded so the same 100 missions come out every time; changing the seed, the loop count
		// or the order of rand calls reshuffles all of them.
		var rand = new System.Random(372093792);
		var missions = new List<Mission>();
		for(int i = 0; i < 100; i++) {
			// At i=25 the weight is 0.25, giving a min of 2 and a max of 3 (3.25 truncated), so
			// rand.Next(2, 4) returns 2 or 3.
			int minZomsExtra = (int) Mathf.Lerp(1, 5, i / (100f));
			int maxZomsExtra = (int) Mathf.Lerp(2, 7, i / (100f));
			// The second argument is 1+i/10 in integer math, so i=37 gives 4. The difficulty
			// switch and the R ranges match zone 2's grind; only the setting picker and the Z3GR
			// id prefix differ.
			missions.Add(new Mission(3, (1+i / 10), 1, (i < 50) ? ZombieDifficulty.Medium : ZombieDifficulty.Hard, rand.Next(minZomsExtra, maxZomsExtra + 1), CommonZombieSettings.GetZone3Setting(rand), R(rand.Next(0,3), rand.Next(30,51), 0), "Z3GR" + i));
		}
		
		MissionSeries missionSeries = new MissionSeries (MissionSeriesType.Grind, 3, missions, "Free Play Missions");
		
		return missionSeries;
	}
	
	/// <summary>
	/// Uses the same themes as zone 2 but adds them in a different order: Night Ops, Massacre,
	/// Timed, Survive, Sniper, Handguns, Shotguns, Limbs. As a result, positions in the returned
	/// list do not line up between the two zones.
	/// </summary>
	public override List<MissionSeries> CreateSpecials () {
		var seriesSpecials = new List<MissionSeries>();
		
		// Difficulty starts at Medium, a step above zone 2's Night Ops, and darkness still rises
		// from 0.85 to 0.96.
		seriesSpecials.Add(MultiMS(3, "Night Ops",
			new Mission(3, 1, 1.5f, ZombieDifficulty.Medium, 3, CommonZombieSettings.Forest1, R(4, 10, 0), "NOPS1").WithDarkness(0.85f),
			new Mission(3, 2, 1.5f, ZombieDifficulty.Medium, 4, CommonZombieSettings.Tiki1, R(5,10,0), "NOPS2").WithDarkness(0.88f),
			new Mission(3, 3, 1.5f, ZombieDifficulty.Hard, 4, CommonZombieSettings.OpenRocky2, R(6,10,0),"NOPS3").WithDarkness(0.92f),
			new Mission(3, 4, 1.5f, ZombieDifficulty.Hard, 3, CommonZombieSettings.Forest2	, R(7,10,0), "NOPS4").WithDarkness(0.96f))
		);
		
		// Massacre sets eight zombies and a WeaponType.Sniper requirement. Its mission number 5,
		// and Timed's 6, follow on from Night Ops' 1 to 4.
		seriesSpecials.Add (SingleMS (3, new Mission(3,5, 1.5f, ZombieDifficulty.Medium, 8, CommonZombieSettings.Tiki1, R(10,10,100), "uaoeaue").WithRequirementAutogen(WeaponType.Sniper,true,false), "Massacre"));
		seriesSpecials.Add(SingleMS( 3, new Mission(3, 6, 1.5f, ZombieDifficulty.Medium, 3, CommonZombieSettings.TikiPlatformFar, R(10, 10, 100),"tmd").WithConstraint(MissionConstraint.TimeLimit(40f)), "Timed"));
		seriesSpecials.Add(MultiMS(3, "Survive",
								new Mission(3, 1, 1.5f, ZombieDifficulty.Medium, 3, CommonZombieSettings.Forest3, R(8, 10, 100),"sv1").WithConstraints(MissionConstraint.Survival(30f)),
								new Mission(3, 2, 1.5f, ZombieDifficulty.Hard, 3, CommonZombieSettings.TikiInHouse, R(9,10,100),"sv2").WithConstraints(MissionConstraint.Survival(40f)),
								new Mission(3, 3, 1.5f, ZombieDifficulty.Hard, 4, CommonZombieSettings.OpenRocky1, R(10,10,100),"sv3").WithConstraints(MissionConstraint.Survival(45f)),
								new Mission(3, 4, 1.5f, ZombieDifficulty.Hard, 5, CommonZombieSettings.Tiki2, R(11, 10, 100),"sv4").WithConstraints(MissionConstraint.Survival(50f)))
							);		
		
		// Three of the four missions use far platform settings, and each has a fixed 60 second
		// limit.
		seriesSpecials.Add(MultiMS(3, "Sniper", 
								new Mission(3, 1, 1.5f, ZombieDifficulty.Medium, 3, CommonZombieSettings.TikiPlatform, R(6, 10, 100),"sn1").WithConstraint(MissionConstraint.TimeLimit(60f)),
								new Mission(3, 2, 1.5f, ZombieDifficulty.Hard, 3, CommonZombieSettings.TikiPlatformFar, R(7, 10, 100),"sn2").WithConstraint(MissionConstraint.TimeLimit(60f)),
								new Mission(3, 3, 1.5f, ZombieDifficulty.Hard, 4, CommonZombieSettings.OpenRockyPlatformFar, R(8, 10, 100),"sn3").WithConstraint(MissionConstraint.TimeLimit(60f)),
								new Mission(3, 4, 1.5f, ZombieDifficulty.Hard, 5, CommonZombieSettings.TikiPlatformFar, R(9, 10, 100),"sn4").WithConstraint(MissionConstraint.TimeLimit(60f)))
		);
		
		// Each handgun mission passes false, true to WithRequirementAutogen, the reverse of the
		// sniper-requirement missions' true, false.
		seriesSpecials.Add (MultiMS (3, "Handguns", 
								new Mission(3, 1, 1.5f, ZombieDifficulty.Medium, 3, CommonZombieSettings.Forest3, R(10, 10, 100),"hg1").WithRequirementAutogen(WeaponType.Handgun,false,true),
								new Mission(3, 2, 1.5f, ZombieDifficulty.Medium, 4, CommonZombieSettings.Tiki2, R(11,10,100),"hg2").WithRequirementAutogen(WeaponType.Handgun,false,true),
								new Mission(3, 3, 1.5f, ZombieDifficulty.Hard, 3, CommonZombieSettings.OpenRocky2, R(12,10,100),"hg3").WithRequirementAutogen(WeaponType.Handgun,false,true),
								new Mission(3, 4, 1.5f, ZombieDifficulty.Hard, 4, CommonZombieSettings.Forest2, R(13,10,100),"hg4").WithRequirementAutogen(WeaponType.Handgun,false,true))
		);
		
		seriesSpecials.Add (MultiMS (3, "Shotguns", 
								new Mission(3, 1, 1.5f, ZombieDifficulty.Medium, 3, CommonZombieSettings.Forest1, R(12, 10, 100),"sg1").WithRequirementAutogen(WeaponType.Shotgun,false,true),
								new Mission(3, 2, 1.5f, ZombieDifficulty.Medium, 4, CommonZombieSettings.TikiInHouse, R(13,10,100),"sg2").WithRequirementAutogen(WeaponType.Shotgun,false,true),
								new Mission(3, 3, 1.5f, ZombieDifficulty.Hard, 3, CommonZombieSettings.Forest3, R(14,10,100),"sg3").WithRequirementAutogen(WeaponType.Shotgun,false,true),
								new Mission(3, 4, 1.5f, ZombieDifficulty.Hard, 4, CommonZombieSettings.OpenRocky1, R(15,10,100),"sg4").WithRequirementAutogen(WeaponType.Shotgun,false,true))
		);
		
		// The first R values climb from 15 to 18, the highest in this zone, and the numbering
		// again starts at 10.
		seriesSpecials.Add (MultiMS (3, "Limbs", 
								new Mission(3, 10, 1.5f, ZombieDifficulty.Medium, 1, CommonZombieSettings.OpenRocky1, R(15, 10, 100),"lm1").WithConstraint(MissionConstraint.NoLimbs()).WithRequirementAutogen(WeaponType.Sniper,true,false),
								new Mission(3, 11, 1.5f, ZombieDifficulty.Medium, 3, CommonZombieSettings.Tiki2, R(16,10,100),"lm2").WithConstraint(MissionConstraint.NoLimbs()).WithRequirementAutogen(WeaponType.Sniper,true,false),
								new Mission(3, 12, 1.5f, ZombieDifficulty.Hard, 2, CommonZombieSettings.Forest2, R(17,10,100),"lm3").WithConstraint(MissionConstraint.NoLimbs()).WithRequirementAutogen(WeaponType.Sniper,true,false),
								new Mission(3, 13, 1.5f, ZombieDifficulty.Hard, 4, CommonZombieSettings.TikiInHouse, R(18,10,100),"lm4").WithConstraint(MissionConstraint.NoLimbs()).WithRequirementAutogen(WeaponType.Sniper,true,false))
			);
		
		return seriesSpecials;
	}
}
