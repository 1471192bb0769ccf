using UnityEngine;

/// <summary>
/// A segment from pointA to pointB (in world or in screen space, as the caller fills it).
/// </summary>
public class Line
{
	public Vector3 pointA;
	public Vector3 pointB;

	public Line(Vector3 _pointA, Vector3 _pointB)
	{
		pointA = _pointA;
		pointB = _pointB;
	}
}
