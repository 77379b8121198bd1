/*
 * A line segment with a radius, describing a capsule around it; the shell queries subtract the
 * radius from the segment distance.
 */
using UnityEngine;

public class FatLine : LineSegment {
	public float radius;
	protected float _sqrRadius;
	
	public FatLine(Vector3 inStart, Vector3 inEnd, float inRadius) : base(inStart, inEnd) {
		radius = inRadius;
		_sqrRadius = inRadius*inRadius;
	}
	
	public bool ContainsPoint(Vector3 inCoord) {
		if(SqrDistanceToPoint(inCoord) <= _sqrRadius) {
			return true;
		}
		return false;
	}
	
	public Vector3 PointOnShell(Vector3 inCoord) {
		Vector3 p = ProjectedPoint(inCoord, true);
		// A point on the axis gives a zero normal, so the axis point itself is returned.
		Vector3 n = (inCoord - p).normalized;
		return p + n * radius;
	}
	
	public float ShellDistanceToPoint(Vector3 inCoord) {
		return DistanceToPoint(inCoord) - radius;
	}
	
	public float ShellDistanceToUnclampedPoint(Vector3 inCoord) {
		return DistanceToUnclampedPoint(inCoord) - radius;
	}
}
