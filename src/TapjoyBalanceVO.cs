using JsonFx.Json;

/// <summary>
/// The Tapjoy balance the game's server answers with, read by MenuDirector.
/// </summary>
public class TapjoyBalanceVO
{
	public int cash;
	public int gold;
}
