using System;
using System.Collections.Generic;
using UnityEngine;


public class MissionsZone1 : MissionsZone
{
	public MissionsZone1 ()
	{
	}
	
	public override MissionSeries CreateGrindMissionSeries() {
		
		// A fixed local seed makes zombie counts, settings and gold values in free play the same
		// on every run, as long as the draws below keep their number and order.
		int rseed = 2983042;
		
		List<Mission> missions = new List<Mission>();
		
		
		System.Random rand = new System.Random(rseed);
		for (int levelN = 0; levelN < 100; levelN++) {
			
			
			// number of zombies increases
			int minZoms = (int) Mathf.Lerp(1, 5, (float) levelN/100);
			int maxZoms = (int) Mathf.Lerp(2, 8, (float) levelN/100);
			
			// Arguments are evaluated left to right, so the draws happen as zombie count, setting,
			// gold, coins, and reordering them changes every later mission. Integer division gives
			// level 1 for levelN 0 to 9 and level 10 for 90 to 99. The 30 to 50 coin draw only
			// survives when gold is 0.
			missions.Add (new Mission (1, 1+levelN/10, 1.0f, levelN < 10 ? ZombieDifficulty.Intro : ZombieDifficulty.Easy, rand.Next(minZoms, maxZoms + 1),
			                     CommonZombieSettings.GetZone1Setting(rand),
			                     R(rand.Next (0,3), rand.Next (30, 51)),
								 "Z1GR"+levelN
			                     )
			    );
			
		}
		// The free-play series is typed Grind and keeps the 100 missions in levelN order.
		MissionSeries ms = new MissionSeries(
			MissionSeriesType.Grind,
			1,
			missions,
			"Free Play Missions"
			);
		
		return ms;
		
	}
	
	public override MissionSeries CreateNormalMissionSeries() {
		
		List<Mission> missions = new List<Mission>();
				
		// Gold is always at least 1 here, so R discards the coin and xp arguments; for example,
		// R(1, 22, 1) yields 16 to 24 coins.
		missions.Add(new Mission(1, 1, 1.0f, ZombieDifficulty.Intro, 1, CommonZombieSettings.YosemiteEasier, R (1, 22, 1), "bZ1P1", null, null, null));
		missions.Add (new Mission(1, 2, 1.0f, ZombieDifficulty.Intro, 2, CommonZombieSettings.BusHill1, R (1, 24, 1), "bZ1P2", null, null, null));
		// Chained With calls act on the new mission before it is added, so the list holds the
		// adjusted instance.
		missions.Add (new Mission(1, 3, 1.0f, ZombieDifficulty.Intro, 2, CommonZombieSettings.Yosemite1, R (1, 25, 1), "bZ1P3", null, null, null).WithConstraint(MissionConstraint.OnlyHeadshots()));
		missions.Add (new Mission(1, 4, 1.0f, ZombieDifficulty.Intro, 3, CommonZombieSettings.Desert1, R (2, 36, 10), "bZ1P4", null, null, null).WithDarkness(0.85f));
		missions.Add (new Mission(1, 5, 1.0f, ZombieDifficulty.Intro, 5, CommonZombieSettings.Desert2, R (2, 41, 10), "bZ1P5", null, null, null).WithConstraint(MissionConstraint.KillNumZoms(3)));
		missions.Add (new Mission(1, 6, 1.0f, ZombieDifficulty.Easy, 2, CommonZombieSettings.Yosemite1Backward, R (2, 50, 10), "bZ1P6", null, null, null).WithConstraint(MissionConstraint.NoHands()));
		missions.Add (new Mission(1, 7, 1.0f, ZombieDifficulty.Easy, 2, CommonZombieSettings.YosemiteEasierBackward, R (2, 52, 10), "bZ1P7", null, null, null).WithConstraint(MissionConstraint.TimeLimit(30)));
		missions.Add (new Mission(1, 8, 1.0f, ZombieDifficulty.Easy, 1, CommonZombieSettings.BusHill1, R (3, 58, 10), "bZ1P8", null, null, null).WithConstraint(MissionConstraint.NoLimbs()));
		missions.Add (new Mission(1, 9, 1.0f, ZombieDifficulty.Easy, 3, CommonZombieSettings.Desert2, R (2, 44, 10), "bZ1P9", null, null, null));
		// WithConstraints takes a whole list, so Survival and Multiple are passed as lists rather
		// than as single constraints.
		missions.Add (new Mission(1, 10, 1.0f, ZombieDifficulty.Easy, 6, CommonZombieSettings.YosemiteEasier, R (3, 65, 10), "cZ1P10", null, null, null).WithConstraints(MissionConstraint.Survival(40)));
		missions.Add (new Mission(1, 11, 1.0f, ZombieDifficulty.Easy, 3, CommonZombieSettings.BusHill1, R (3, 66, 10), "bZ1P11", null, null, null).WithConstraint(MissionConstraint.AmmoLimit(10)));
		missions.Add (new Mission(1, 12, 1.0f, ZombieDifficulty.Easy, 5, CommonZombieSettings.Desert1, R (3, 70, 10), "bZ1P12", null, null, null).WithConstraints(MissionConstraint.Multiple(MissionConstraint.TimeLimit(45), MissionConstraint.KillNumZoms(3))));
		missions.Add (new Mission(1, 13, 1.0f, ZombieDifficulty.Easy, 4, CommonZombieSettings.Yosemite1Backward, R (3, 90, 10), "bZ1P13", null, null, null));
		missions.Add (new Mission(1, 14, 1.0f, ZombieDifficulty.Easy, 4, CommonZombieSettings.YosemiteEasierBackward, R (3, 92, 10), "bZ1P14", null, null, null).WithDarkness(0.9f));
		missions.Add (new Mission(1, 15, 1.0f, ZombieDifficulty.Medium, 3, CommonZombieSettings.BusHill1, R (5, 103, 10), "bZ1P15", null, null, null));
		
		MissionSeries ms = new MissionSeries(
			MissionSeriesType.NormalProgress,
			1,
			missions,
			"Zone 1 Series"
		);
		return ms;
	}
	
	/// <summary>
	/// Specials cost 1.5 stamina, above the 1.0 of normal and grind missions, and their level
	/// numbers restart within each series.
	/// </summary>
	public override List<MissionSeries> CreateSpecials() {
		
		// Nine series are added, with SingleMS wrapping one mission and MultiMS wrapping several,
		// all typed Special. The Shotgun and Limbs rewards pass 0 coins, which R replaces because
		// gold is nonzero.
		List<MissionSeries> sms = new List<MissionSeries>();
		
		// 0: headshots
		sms.Add (SingleMS (1, new Mission (1, 1, 1.5f, ZombieDifficulty.Intro, 2, CommonZombieSettings.Desert1, R (1, 18, 100), "uooooZ2", null, null, null).WithConstraint(MissionConstraint.OnlyHeadshots()).WithRequirementAutogen(), "Heads"));
		
		// 1: no hands
		sms.Add (SingleMS (1, new Mission (1, 2, 1.5f, ZombieDifficulty.Intro, 1, CommonZombieSettings.Yosemite1, R (2, 50, 100), "uaoeZ32", null, null, null).WithConstraint(MissionConstraint.NoHands()).WithRequirementAutogen(), "Hands"));
		
		// 2: Night Ops
		sms.Add (MultiMS (1, "Night Ops",
		                  new Mission (1, 1, 1.5f, ZombieDifficulty.Intro, 3, CommonZombieSettings.BusHill1, R (1, 24, 0), "NOPS1", null, null, null).WithDarkness(0.8f),
		                  new Mission (1, 2, 1.5f, ZombieDifficulty.Intro, 4, CommonZombieSettings.Desert1, R (2, 40, 0), "NOPS2", null, null, null).WithDarkness(0.83f),
		                  new Mission (1, 3, 1.5f, ZombieDifficulty.Easy, 4, CommonZombieSettings.YosemiteEasier, R (3, 70, 0), "NOPS3", null, null, null).WithDarkness(0.88f),
		                  new Mission (1, 4, 1.5f, ZombieDifficulty.Easy, 4, CommonZombieSettings.BusHill1, R (4, 90, 0), "NOPS4", null, null, null).WithDarkness(0.94f)
		                  ));
		
		sms.Add(SingleMS(1,new Mission (1, 5, 1.5f, ZombieDifficulty.Intro, 8, CommonZombieSettings.Yosemite1, R (5, 110, 100), "auoe", null, null).WithRequirementAutogen(), "Massacre"));
		// Passing the list through the constructor sets missionConstraints to the same result as
		// calling WithConstraint on a null list.
		sms.Add(SingleMS(1,new Mission (1, 6, 1.5f, ZombieDifficulty.Easy, 3, CommonZombieSettings.BusHill1, R (3, 82, 100), "tmd", null, new List<MissionConstraint>(){MissionConstraint.TimeLimit(40)}),
			"Timed"));
		// Level numbers repeat across special series (several use 1 to 4), so in missionID these
		// missions are told apart only by their setting name and mid.
		sms.Add(SingleMS(1,new Mission (1, 7, 1.5f, ZombieDifficulty.Easy, 5, CommonZombieSettings.Desert1, R (4, 94, 100), "uaoe", null, null).WithConstraints(MissionConstraint.Survival(60))
		         ,"Survive!"));
		
		// handgun ONLY
		sms.Add (MultiMS (1, "Handguns",
		                  new Mission (1, 1, 1.5f, ZombieDifficulty.Intro, 3, CommonZombieSettings.BusHill1, R (2, 46, 100), "hg1", null, null, null).WithRequirementAutogen(WeaponType.Handgun, false, true),
		                  new Mission (1, 2, 1.5f, ZombieDifficulty.Intro, 4, CommonZombieSettings.Desert1, R (3, 59, 100), "hg2", null, null, null).WithRequirementAutogen(WeaponType.Handgun, false, true),
		                  new Mission (1, 3, 1.5f, ZombieDifficulty.Easy, 3, CommonZombieSettings.YosemiteEasier, R (4, 89, 100), "hg3", null, null, null).WithRequirementAutogen(WeaponType.Handgun, false, true),
		                  new Mission (1, 4, 1.5f, ZombieDifficulty.Easy, 4, CommonZombieSettings.BusHill1, R (5, 106, 100), "hg4", null, null, null).WithRequirementAutogen(WeaponType.Handgun, false, true)
		));
		
		// shotguns ONLY
		sms.Add (MultiMS (1, "Shotguns",
		                  new Mission (1, 1, 1.5f, ZombieDifficulty.Intro, 3, CommonZombieSettings.BusHill1, R (3, 0, 100), "sg1", null, null, null).WithRequirementAutogen(WeaponType.Shotgun, false, true),
		                  new Mission (1, 2, 1.5f, ZombieDifficulty.Intro, 4, CommonZombieSettings.Desert1, R (4, 0, 100), "sg2", null, null, null).WithRequirementAutogen(WeaponType.Shotgun, false, true),
		                  new Mission (1, 3, 1.5f, ZombieDifficulty.Easy, 3, CommonZombieSettings.YosemiteEasier, R (5, 0, 100), "sg3", null, null, null).WithRequirementAutogen(WeaponType.Shotgun, false, true),
		                  new Mission (1, 4, 1.5f, ZombieDifficulty.Easy, 4, CommonZombieSettings.BusHill1, R (6, 0, 100), "sg4", null, null, null).WithRequirementAutogen(WeaponType.Shotgun, false, true)
		));
		
		// 4 limb challenges
		sms.Add (MultiMS (1, "Limbs",
		                  new Mission (1, 10, 1.5f, ZombieDifficulty.Intro, 1, CommonZombieSettings.BusHill1, R (4, 0, 100), "lm1", null, new List<MissionConstraint>() { MissionConstraint.NoLimbs()}).WithRequirementAutogen(),
		                  new Mission (1, 11, 1.5f, ZombieDifficulty.Intro, 3, CommonZombieSettings.Desert1, R (5, 0, 100), "lm2", null, new List<MissionConstraint>() { MissionConstraint.NoLimbs() }).WithRequirementAutogen(),
		                  new Mission (1, 12, 1.5f, ZombieDifficulty.Easy, 2, CommonZombieSettings.YosemiteEasier, R (6, 0, 100), "lm3", null, new List<MissionConstraint>() { MissionConstraint.NoLimbs() }).WithRequirementAutogen(),
		                  new Mission (1, 13, 1.5f, ZombieDifficulty.Easy, 4, CommonZombieSettings.BusHill1, R (7, 0, 100), "lm4", null, new List<MissionConstraint>() { MissionConstraint.NoLimbs() }).WithRequirementAutogen()
		));
		
		return sms;
	}	
}
