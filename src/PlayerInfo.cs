/*
 * Player state: SendHelp flag, Player, build and dress lists, and music back and effect ints.
 */
using System.Collections.Generic;

public class PlayerInfo
{
	public bool SendHelp;

	public Player Player
	{
		get;
		set;
	}

	public List<Build> BuildList
	{
		get;
		set;
	}

	public List<Dress> DresseList
	{
		get;
		set;
	}

	public int MusicBack
	{
		get;
		set;
	}

	public int MusicEffect
	{
		get;
		set;
	}
}
