/*
 * Sync payload of FishPlayerInfo players, MsgInfo messages and the last message id.
 */
using System.Collections.Generic;

public class FishSyncInfo
{
	public List<FishPlayerInfo> Players;
	public List<MsgInfo> MsgInfos;
	public int LastMsgId;
}
