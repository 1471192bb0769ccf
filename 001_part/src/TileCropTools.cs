using UnityEngine;

/// <summary>
/// Intersections used to crop tiles and to find wall corners.
/// </summary>
public static class TileCropTools
{
	/// <summary>
	/// Finds where the segment crosses the plane. False when the segment runs parallel to the plane
	/// or both ends lie on the same side; an end lying on the plane counts as a crossing.
	/// </summary>
	public static bool FindIntersectPlaneAndSegment(Plane _plane, Line _line, out Vector3 _intersection)
	{
		_intersection = Vector3.zero;

		float distanceA = _plane.GetDistanceToPoint(_line.pointA);
		float distanceB = _plane.GetDistanceToPoint(_line.pointB);

		if (distanceA * distanceB > 0)
		{
			return false;
		}

		float difference = distanceA - distanceB;
		if (Mathf.Abs(difference) < 0.000001f)
		{
			// Parallel: only a segment lying in the plane touches it, and then at its first end.
			if (Mathf.Abs(distanceA) < 0.000001f)
			{
				_intersection = _line.pointA;
				return true;
			}
			return false;
		}

		float t = distanceA / difference;
		_intersection = _line.pointA + (_line.pointB - _line.pointA) * t;
		return true;
	}

	/// <summary>
	/// Intersection of the line through _origin1 along _direction1 with the line through _origin2
	/// along _direction2. False for parallel or skew lines. With _onlyInsideSegments the point must
	/// also lie between each origin and origin + direction.
	/// </summary>
	public static bool FindPointIntersectionOfTwoLines(out Vector3 _intersection, Vector3 _origin1, Vector3 _direction1, Vector3 _origin2, Vector3 _direction2, bool _onlyInsideSegments)
	{
		_intersection = Vector3.zero;

		Vector3 originsVector = _origin2 - _origin1;
		Vector3 crossDirections = Vector3.Cross(_direction1, _direction2);
		Vector3 crossOrigins = Vector3.Cross(originsVector, _direction2);

		float crossSqr = crossDirections.sqrMagnitude;
		// Parallel lines have no single meeting point.
		if (crossSqr < 0.0000001f)
		{
			return false;
		}

		// Lines that are not in one plane never meet.
		float planarFactor = Vector3.Dot(originsVector, crossDirections);
		if (Mathf.Abs(planarFactor) > 0.0001f * Mathf.Max(1f, originsVector.magnitude * Mathf.Sqrt(crossSqr)))
		{
			return false;
		}

		float s = Vector3.Dot(crossOrigins, crossDirections) / crossSqr;

		if (_onlyInsideSegments)
		{
			float t = Vector3.Dot(Vector3.Cross(originsVector, _direction1), crossDirections) / crossSqr;
			if (s < -0.00001f || s > 1.00001f || t < -0.00001f || t > 1.00001f)
			{
				return false;
			}
		}

		_intersection = _origin1 + _direction1 * s;
		return true;
	}
}
