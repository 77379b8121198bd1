/*
 * coord is set to the midpoint of the two tangent points, (intan + outtan) / 2. data returns a new
 * array each call.
 */
using UnityEngine;

public struct SplineNode {
	
	public Vector3 coord;
	public Vector3 intan;
	public Vector3 outtan;
	
	public SplineNode(Vector3 inIntan, Vector3 inOuttan) {
		coord = (inOuttan-inIntan)*.5f+inIntan;
		intan = inIntan;
		outtan = inOuttan;
	}
	
	public Vector3[] data {
		get { return new Vector3[] {coord, intan, outtan}; }
	}
	
}
