/// <summary>
/// Player gold, money, current level and prestige after an order receive.
/// </summary>
public class MapOrderReceiveInfo
{
	public int PlayerGold;
	public int PlayerMoney;
	public int CurrentLevel;
	public int Prestige;
}
