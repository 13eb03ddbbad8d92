/// <summary>
/// Message entry with a type number, a creation time string and a name.
/// </summary>
public class MessageInfo
{
	public int MessageType;
	public string CreateTime;
	public string Name;
}
