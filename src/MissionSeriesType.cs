/// <summary>
/// The kinds of mission series: normal progress, grind or special.
/// </summary>
public enum MissionSeriesType {
	NormalProgress,
	Grind,
	Special
}
