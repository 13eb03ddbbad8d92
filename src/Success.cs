/*
 * Success record: id, code, level, completion and reward flags, count and SuccessItem list.
 */
using System.Collections.Generic;

public class Success
{
	public int SId;
	public string SCode;
	public int SLevel;
	public int IsComplate;
	public int EnableReward;
	public int CompleteNum;
	public List<SuccessItem> Items;
}
