/// <summary>
/// Dress recovery entry pairing an equip id and code with a count.
/// </summary>
public class DressRecoverInfo
{
	public int EquipId;
	public int Num;
	public string DressCode;
}
