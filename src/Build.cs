/// <summary>
/// Field bag for one build: ids, start X and Y, rotation, type flags, wall, attachment and codes.
/// </summary>
public class Build
{
	public int BuildId;
	public string BuildCode;
	public int StartX;
	public int StartY;
	public int RotationType;
	public int BuildFlag;
	public int BuildType;
	public int Wall;
	public int AttachmentBuildId;
	public int IsObstacles;
	public int EnableCover;
	public int EnableCoverEd;
	public string McCode;
}
