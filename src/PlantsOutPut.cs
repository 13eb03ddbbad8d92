/// <summary>
/// Field bag holding fId, playerId, oCode and oCount as plain values.
/// </summary>
public class PlantsOutPut
{
	public int fId;
	public int playerId;
	public string oCode;
	public int oCount;
}
