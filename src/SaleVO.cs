/*
 * Plain data holder for one sale: identifiers, platform, item and integer newVal.
 */
using JsonFx.Json;

public class SaleVO
{
	public string saleConst;
	public string saleID;
	public string platform;
    public string itemID;
	public int newVal;
}
