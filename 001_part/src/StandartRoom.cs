using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A ready-made room layout from the rooms window. roomIndex is also the index of its thumbnail;
/// roomDisplayIndex orders the thumbnails. points are the inner corners on the floor, in order;
/// doorWallIndex is the wall (from points[i] to points[i + 1]) that gets a door, -1 for none;
/// startFloorLayoutPoint is the index of the corner the floor layout starts from.
/// </summary>
[Serializable]
public class StandartRoom
{
	public int roomIndex;
	public int roomDisplayIndex;
	public bool enabled = true;
	public List<Vector3> points = new List<Vector3>();
	public int doorWallIndex = -1;
	public int startFloorLayoutPoint;
}
