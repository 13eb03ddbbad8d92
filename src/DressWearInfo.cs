/*
 * Pairs an equip id with a type number for a worn dress.
 */
using System;

public class DressWearInfo
{
	public int EquipId;
	public int Type;
}
