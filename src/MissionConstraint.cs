using System.Collections.Generic;

public enum MissionType {
	KillAll,
	KillNumZombies,
	NoLimbs,
	NoHands,
	OnlyHeadshots,
	TimeLimit,
	TimeUntil = TimeLimit, // the same constraint: InGameControls shows it, ZombieManager judges it
	LimitedAmmo,
	JustSurvive
}

public enum MissionConstraintStatus {
	InProgress,
	Achieved,
	Failed
}

/// <summary>
/// One rule of a mission. parm1 is the count or seconds; a negative parm2 on a time limit means
/// survive mode (win by outlasting parm1 seconds).
/// </summary>
public class MissionConstraint {

	public MissionType missionType;
	public float parm1;
	public float parm2;

	public MissionConstraint(MissionType type, float p1, float p2) {
		missionType = type;
		parm1 = p1;
		parm2 = p2;
	}

	public static MissionConstraint OnlyHeadshots() {
		return new MissionConstraint(MissionType.OnlyHeadshots, 0, 0);
	}

	public static MissionConstraint KillNumZoms(int num) {
		return new MissionConstraint(MissionType.KillNumZombies, num, 0);
	}

	public static MissionConstraint NoHands() {
		return new MissionConstraint(MissionType.NoHands, 0, 0);
	}

	public static MissionConstraint NoLimbs() {
		return new MissionConstraint(MissionType.NoLimbs, 0, 0);
	}

	public static MissionConstraint TimeLimit(float seconds) {
		return new MissionConstraint(MissionType.TimeLimit, seconds, 0);
	}

	public static MissionConstraint AmmoLimit(float shots) {
		return new MissionConstraint(MissionType.LimitedAmmo, shots, 0);
	}

	public static List<MissionConstraint> Survival(float seconds) {
		return Multiple(new MissionConstraint(MissionType.TimeLimit, seconds, -1), new MissionConstraint(MissionType.JustSurvive, 0, 0));
	}

	public static List<MissionConstraint> Multiple(params MissionConstraint[] constraints) {
		return new List<MissionConstraint>(constraints);
	}
}
