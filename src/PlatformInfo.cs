/// <summary>
/// Version check reply; Login.CheckVersion compares IsUpdate and VersionCode with the running
/// version.
/// </summary>
public class PlatformInfo
{
	public string PCode;
	public int IsUpdate;
	public int VersionNum;
	public string VersionCode;
	public string ActivitySite;
}
