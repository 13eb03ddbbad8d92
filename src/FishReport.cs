/*
 * Fishing result: report type, fish code, skill, BeiKe values and a RewardInfo list.
 */
using System.Collections.Generic;

public class FishReport
{
	public int ReportType;
	public string FishCode;
	public int FishSkill;
	public int BeiKe;
	public int AddBeiKe;
	public List<RewardInfo> RewardInfos;
}
