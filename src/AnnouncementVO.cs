/*
 * Plain data holder for one announcement's header, message, platform, expiry and button strings.
 */
using JsonFx.Json;

public class AnnouncementVO
{
	public string announcementType;
	public string announcementID;
	public string headerText;
	public string messageText;
	public string platform;
	public string expires;
	public string button;
}
