/*
 * Fishing state: Player, dresses, bait and site codes, site number, action, skill, PlayerFish list
 * and site code list.
 */
using System.Collections.Generic;

public class FishInfo
{
	public Player Player;
	public List<Dress> DresseList;
	public string BaitCode;
	public string SiteCode;
	public int SiteNum;
	public int PlayerAction;
	public int FishSkill;
	public List<PlayerFish> PlayerFishs;
	public List<string> SiteCodes;
}
