/*
 * Holds two grid points, named S and E.
 */
using UnityEngine;

public class RoadLine {
	public IPoint S;
	public IPoint E;
}
