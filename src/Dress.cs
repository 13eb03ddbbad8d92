/// <summary>
/// Dress item record: equip id, code, type string, count and flag.
/// </summary>
public class Dress
{
	public int EquipId;
	public string DressCode;
	public string DressType;
	public int DressNum;
	public int DressFlag;
}
