/// <summary>
/// Planted seed: ids, code, land id, and growing, remaining and water-remaining counters.
/// </summary>
public class SeedInfo
{
	public int SId;
	public string SeedCode;
	public int LandId;
	public int Growing;
	public int Remain;
	public int RemainWater;
}
