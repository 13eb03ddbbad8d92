/// <summary>
/// Reward line with item code, count and type number, shared by sign, gift and pay rewards.
/// </summary>
public class RewardInfo
{
	public string ItemCode;
	public int ItemCount;
	public int ItemType;
}
