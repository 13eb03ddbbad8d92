/*
 * Map order: id, status, refresh remaining and its MapOrderItemInfo lines.
 */
using System.Collections.Generic;

public class MapOrderInfo
{
	public int Id;
	public int Statu;
	public int RefreshRemain;
	public List<MapOrderItemInfo> MapOrderItemInfos;
}
