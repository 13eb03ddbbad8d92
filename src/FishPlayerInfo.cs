/// <summary>
/// Player id and site number, listed in FishSyncInfo.Players.
/// </summary>
public class FishPlayerInfo
{
	public int PlayerId;
	public int SiteNum;
}
