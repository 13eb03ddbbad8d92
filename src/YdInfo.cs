/*
 * Total money with a list of YdPayInfo tiers.
 */
using System.Collections.Generic;

public class YdInfo
{
	public int TotalMoney;
	public List<YdPayInfo> YdPayInfos;
}
