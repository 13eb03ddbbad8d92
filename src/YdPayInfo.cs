/*
 * Money amount, status and a RewardInfo list for one pay tier.
 */
using System.Collections.Generic;

public class YdPayInfo
{
	public int Money;
	public int Statu;
	public List<RewardInfo> RewardInfos;
}
