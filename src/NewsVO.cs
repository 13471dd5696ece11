using System.Collections.Generic;
using JsonFx.Json;

/// <summary>
/// Plain data holder grouping sales and announcements; no logic here.
/// </summary>
public class NewsVO
{
	// list of sales
    public List<SaleVO> sales;
	// list of announcements
	public List<AnnouncementVO> announcements;
}
