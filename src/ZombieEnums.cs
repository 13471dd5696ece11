/// <summary>
/// Order matters: ZombieManager steps one or two below Intro and harder to mix in easier zombies.
/// </summary>
public enum ZombieDifficulty {
	Easiest,
	Easy,
	Intro,
	Medium,
	Hard,
	VeryHard
}

public enum ZombieSound {
	Moan,
	Attack,
	Hurt,
	Rage
}

public enum BodyPart {
	Head,
	Torso,
	LeftArm,
	LeftForearm,
	LeftHand,
	RightArm,
	RightForearm,
	RightHand,
	LeftLeg,
	LeftShin,
	LeftFoot,
	RightLeg,
	RightShin,
	RightFoot
}
