/// <summary>
/// One sign day: day number, status and its RewardInfo.
/// </summary>
public class SdSignDay
{
	public int Day;
	public int Statu;
	public RewardInfo RewardInfo;
}
