/*
 * Shop item: type and item codes, special and hot flags, order, prices and buy type.
 */
using System;

public class ShopInfo
{
	public string TypeCode;
	public string ItemCode;
	public int IsSpecial;
	public int IsHot;
	public int ShopTaxis;
	public int BuySprice;
	public int SpeciaPrice;
	public int BuyType;
}
