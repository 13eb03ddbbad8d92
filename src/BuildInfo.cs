/*
 * Build placement record: id, X and Y position, rotation, type, wall and attachment id.
 */
using System;

public class BuildInfo
{
	public int BuildId;
	public int X;
	public int Y;
	public int RotationType;
	public int Type;
	public int Wall;
	public int AttachmentBuildId;
}
