/// <summary>
/// Reward line: item code, item count and item type number.
/// </summary>
public class EggRewardInfo
{
	public string ItemCode;
	public int ItemCount;
	public int ItemType;
}
