/*
 * Map state: code, level, task status and remaining count, and a list of MapOrderInfo orders.
 */
using System.Collections.Generic;

public class MapDetailInfo
{
	public string MapCode;
	public int Level;
	public int TaskStatu;
	public int TaskRemain;
	public List<MapOrderInfo> MapOrderInfos;
}
