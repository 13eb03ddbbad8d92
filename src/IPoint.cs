/*
 * A serializable pair of integer X and Y coordinates.
 */
using UnityEngine;

[System.Serializable]
public struct IPoint
{
    public IPoint(int x, int y)
    {
        X = x;
        Y = y;
    }

    public int X;
    public int Y;
	
}
