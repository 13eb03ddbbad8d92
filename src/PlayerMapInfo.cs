/// <summary>
/// Map code paired with the player's level on that map.
/// </summary>
public class PlayerMapInfo
{
	public string MapCode;
	public int Level;
}
