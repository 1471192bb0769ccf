using UnityEngine;

/// <summary>
/// A plane through three points, with the name of what it stands for ("camera", a wall edge...)
/// and the wall it belongs to, if any. Used by TileCropTools.
/// </summary>
public class Plane
{
	public Vector3 point;
	public Vector3 normal;
	public string planeName = string.Empty;
	public Wall wall;

	public Plane(Vector3 _a, Vector3 _b, Vector3 _c, string _planeName, Wall _wall)
	{
		point = _a;
		normal = Vector3.Cross(_b - _a, _c - _a).normalized;
		planeName = _planeName;
		wall = _wall;
	}

	/// <summary>
	/// Signed distance from the plane, positive on the side the normal points to.
	/// </summary>
	public float GetDistanceToPoint(Vector3 _point)
	{
		return Vector3.Dot(normal, _point - point);
	}
}
