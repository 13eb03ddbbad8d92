/// <summary>
/// Server entry; Login joins ServerAddr and the string ServerPort into GlobalVariable.ApiUrl.
/// </summary>
public class ServerInfo
{
	public string ServerNo
	{
		get;
		set;
	}

	public string ServerName
	{
		get;
		set;
	}

	public string ServerAddr
	{
		get;
		set;
	}

	public string ServerPort
	{
		get;
		set;
	}

	public int Status
	{
		get;
		set;
	}
}
