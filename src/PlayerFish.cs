/// <summary>
/// Fish code with its count, listed in FishInfo.PlayerFishs.
/// </summary>
public class PlayerFish
{
	public string FishCode;
	public int fishNum;
}
