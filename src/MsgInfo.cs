/// <summary>
/// Chat entry with player id, message id and text; FishSyncInfo tracks the last id.
/// </summary>
public class MsgInfo
{
	public int PlayerId;
	public int MsgId;
	public string Msg;
}
