/*
 * Sign-in table of SdSignDay entries plus an AddCount value.
 */
using System.Collections.Generic;

public class SdSignInfo
{
	public List<SdSignDay> SdSignDays;
	public int AddCount;
}
