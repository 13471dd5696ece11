/// <summary>
/// Gold, cash and experience a mission pays, given in that constructor order.
/// </summary>
public class MissionReward {

	public int gold;
	public int cash;
	public int exp;

	public MissionReward(int g, int c, int e) {
		gold = g;
		cash = c;
		exp = e;
	}
}
