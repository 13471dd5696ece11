// class for describing all missions within a zone
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class MissionsZone {

	//each zone will have its own rules for how to generate missions
	protected MissionsZone() {
	}
	
	/// <summary>
	/// One fixed-seed generator is shared by every zone and every call, so coin amounts repeat
	/// across runs only while R is called in the same order.
	/// </summary>
	private static System.Random rand = new System.Random (329082990);
	/// <summary>
	/// When c is 0 or g is nonzero, coins are redrawn in [16g, 25g), so g=2 gives 32 to 49. Only
	/// g=0 with a nonzero c keeps c. The e argument is ignored and xp is always 0.
	/// </summary>
	public static MissionReward R(int g, int c, int e = 0) {
		
		// modulate gold & get rid of xp
		if (c == 0 || g != 0) {
			c = rand.Next(g*16, g*25);
		}
		
		return new MissionReward(g,c,0);
	}
	
	public static MissionSeries SingleMS(int zn, Mission m, string name){
		return new MissionSeries (MissionSeriesType.Special, zn, new List<Mission>(){m}, name);
	}
	
	public static MissionSeries MultiMS(int zn, string name, params Mission[] m) {
		return new MissionSeries (MissionSeriesType.Special, zn, new List<Mission>(m), name);
	}
		
	/// <summary>
	/// Builds the series afresh on each call and returns normal first, grind second, then specials.
	/// The debug log skips grind missions.
	/// </summary>
	public List<MissionSeries> GetMissions() {
		
		List<MissionSeries> allM = new List<MissionSeries>();
		
		// 0: normal
		MissionSeries normalMS = CreateNormalMissionSeries();
		
		// grind
		MissionSeries grindMS = CreateGrindMissionSeries();
		
		// special
		List<MissionSeries> specialMSL = CreateSpecials();
		
		// debug
		if (MenuDirector.instance.IsDebugMode()) {
			foreach (Mission m in normalMS.missions) {
				Debug.Log ("Mission ID: " + m.missionID);
			}
			foreach (MissionSeries sms in specialMSL) {
				foreach (Mission m in sms.missions) {
					Debug.Log ("Special Mission ID: " + m.missionID);
				}
			}
		}
		
		allM.Add (normalMS);
		allM.Add (grindMS);
		allM.AddRange (specialMSL);
		
		return allM;
	}

	public abstract MissionSeries CreateNormalMissionSeries();
	public abstract MissionSeries CreateGrindMissionSeries();
	public abstract List<MissionSeries> CreateSpecials();
	
}
