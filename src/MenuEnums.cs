public enum GUIScreen {
	Root,
	Opening,
	Lobby,
	Options,
	MissionSelect,
	Result,
	CoinStore,
	Specials,
	Swap,
	Upgrade,
	Weapons
}

public enum Platform {
	GooglePlay,
	Amazon
}

public enum CoinStoreView {
	Gold,
	Cash
}

public enum WeaponShopScreen {
	ChooseCategory
}

/// <summary>
/// TutorialManager keeps one flag per step (7) and treats a higher value as a later step.
/// </summary>
public enum TutorialStep {
	Look,
	Move,
	Zoom,
	ZoomHandle,
	ShotBodyPart,
	ShotHead,
	AllDone
}
