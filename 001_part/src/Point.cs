/*
 * Holds one corner of a room outline and links it to its neighbouring points and to the walls
 * before and after it. UpdatePosition lifts the point to the room's wall height. GetOffsets finds
 * where the adjoining walls' side-shifted lines meet and stores that as an offset along each wall.
 */
using System.Drawing;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Point : MonoBehaviour
{
	public Links links;
	public Point prevPoint;
	public Point nextPoint;
	public Wall prevWall;
	public Wall nextWall;
	public float offsetPrev;
	public float offsetNext;

	public void UpdatePosition()
	{
		transform.position = new Vector3(transform.position.x, links.roomCreator.wallsHeight, transform.position.z);
	}

	public void GetOffsets()
	{
		if (prevWall == null || nextWall == null)
        {
            return;
        }

		Vector3 intersection = Vector3.zero;

		// Both lines are shifted by wallsWidth against each wall's right axis and run twice the
		// wall's base length. The first starts at the previous wall's position and runs forward.
		// The second starts one length along the next wall and runs backward.
		Vector3 Linel1_origin = prevWall.wall_tr.position + prevWall.wall_tr.right * links.roomCreator.wallsWidth * -1;
		Vector3 Linel1_endPoint = Linel1_origin + prevWall.wall_tr.forward * prevWall.GetWallLength_base() * 2;
		Vector3 Linel1_direction = Linel1_endPoint - Linel1_origin;

		Vector3 Linel2_origin = nextWall.wall_tr.position + nextWall.wall_tr.forward * nextWall.GetWallLength_base() + nextWall.wall_tr.right * links.roomCreator.wallsWidth * -1;
		Vector3 Linel2_endPoint = Linel2_origin - nextWall.wall_tr.forward * nextWall.GetWallLength_base() * 2;
		Vector3 Linel2_direction = Linel2_endPoint - Linel2_origin;

		bool result = TileCropTools.FindPointIntersectionOfTwoLines(out intersection, Linel1_origin, Linel1_direction, Linel2_origin, Linel2_direction, false);

		if (result)
        {
			// The intersection is measured on each wall's local z axis and scaled by its base
			// length. For example, local z 1.1 with length 3 gives offsetPrev 0.3. If the lines
			// don't meet, both offsets keep their old values.
			offsetPrev = (prevWall.wall_tr.InverseTransformPoint(intersection).z - 1.0f) * prevWall.GetWallLength_base();
			offsetNext = (nextWall.wall_tr.InverseTransformPoint(intersection).z) * nextWall.GetWallLength_base();
		}
	}
}
