/// <summary>
/// Player id, face and nick name; DiaryInfo keeps a list of these.
/// </summary>
public class ZanInfo
{
	public int PlayerId;
	public string PlayerFace;
	public string NickName;
}
