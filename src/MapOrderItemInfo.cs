/// <summary>
/// Order line holding an item code, ItemCount and HaveItemCount, one list per MapOrderInfo.
/// </summary>
public class MapOrderItemInfo
{
	public string ItemCode;
	public int ItemCount;
	public int HaveItemCount;
}
