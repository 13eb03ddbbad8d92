/*
 * Both, friend, attention and total counts, including new counts, plus a Player list.
 */
using System.Collections.Generic;

public class FriendInfo
{
	public int BothCount;
	public int NewBothCount;
	public int FriendCount;
	public int AttentionCount;
	public int NewAttentionCount;
	public int TotalCount;
	public List<Player> Players;
}
