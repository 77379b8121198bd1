/*
 * Holds a segment between two points and projects points onto it. DistanceAlongLine is the signed
 * distance from start along the direction. DistanceAsParameter turns that into a fraction of the
 * length, where 0 is start and 1 is end.
 */
using UnityEngine;

public class LineSegment {

	public Vector3 start;
	public Vector3 end;
	
	public LineSegment(Vector3 inStart, Vector3 inEnd) {
		start = inStart;
		end = inEnd;
	}
	
	public Vector3 line {
		get { return end-start; }
	}
	
	public Vector3 direction {
		get { return (end-start).normalized; }
	}
	
	public float length {
		get { return line.magnitude; }
	}
	
	public float sqrLength {
		get { return line.sqrMagnitude; }
	}
	
	public float DistanceAlongLine(Vector3 inCoord) {
		return Vector3.Dot(direction, inCoord-start);
	}
	
	/// <summary>
	/// Example: for a segment from (0,0,0) to (10,0,0) and the point (15,3,0), the parameter is
	/// 1.5. Clamped, it gives (10,0,0) at a distance of about 5.83; unclamped, it gives (15,0,0) at
	/// a distance of 3.
	/// </summary>
	public Vector3 ProjectedPoint(Vector3 inCoord, bool clamp = true) {
		float parameter = DistanceAsParameter(DistanceAlongLine(inCoord));
		
		if (clamp) parameter = Mathf.Clamp01(parameter);
		
		return start + parameter*line;
	}
	
	public float DistanceAsParameter(float inLength) {
		return inLength/length;
	}
	
	public float ParameterAlongLine(Vector3 inCoord) {
		return DistanceAsParameter(DistanceAlongLine(inCoord));
	}
	
	public float DistanceToPoint(Vector3 inCoord) {
		return (inCoord-ProjectedPoint(inCoord)).magnitude;	
	}
	
	public float DistanceToUnclampedPoint(Vector3 inCoord) {
		return (inCoord-ProjectedPoint(inCoord, false)).magnitude;
	}
	
	public float SqrDistanceToPoint(Vector3 inCoord) {
		return (inCoord-ProjectedPoint(inCoord)).sqrMagnitude;
	}
	
}
