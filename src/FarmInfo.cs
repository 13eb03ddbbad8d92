/*
 * Farm snapshot bundling obstacle codes, Build and SeedInfo lists and the Player.
 */
using System.Collections.Generic;

public class FarmInfo
{
	public List<string> ObstacleCodes;
	public List<Build> Builds;
	public List<SeedInfo> SeedInfos;
	public Player Player;
}
