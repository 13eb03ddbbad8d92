/*
 * Reward tier: SLevel, SuccessPoint, a RewardInfo list and a Flag.
 */
using System.Collections.Generic;

public class SuccessReward
{
	public int SLevel;
	public int SuccessPoint;
	public List<RewardInfo> RewardInfos;
	public int Flag;
}
