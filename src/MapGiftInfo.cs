/// <summary>
/// Map gift tier: level, status, a RewardInfo and the prestige it needs.
/// </summary>
public class MapGiftInfo
{
	public int Level;
	public int Statu;
	public RewardInfo RewardInfo;
	public int NeedPrestige;
}
