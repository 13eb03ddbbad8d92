/*
 * Pairs a grid cell with an integer distance value.
 */
using UnityEngine;

public class PointDis {
	public int Dis;
	public IPoint Cell;
}
