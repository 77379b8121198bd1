/*
 * Keeps worldSpline in step with editable local control points, also in the editor, and derives
 * sampling density and length from it for curve followers.
 */
using UnityEngine;

[ExecuteInEditMode]
public class InteractiveSpline : MonoBehaviour {
	public Vector3[] localCoords = new Vector3[0];
	public float detailPerUnit = 3;
	
	public CubicSpline worldSpline = new CubicSpline();
	
	public int gizmoSteps {
		get {
			// Scales the summed squared node distances by detailPerUnit, floored at 0.01, and
			// truncates the result.
			return (int)(worldSpline.summedSqrLength * Mathf.Max(0.01f,detailPerUnit));
		}
	}
	
	public float arcLength {
		get {
			// Polyline length through gizmoSteps plus one samples; zero steps gives 0.
			int steps = gizmoSteps;
			Vector3[] points = worldSpline.bakedPoints(steps);
			float length = 0;
			for(int i = 0; i < steps; i++) {
				length += (points[i+1] - points[i]).magnitude;
			}
			return length;
		}
	}
	
	// Also on Awake, so that followers baking the rail in Start find it filled.
	void Awake () {
		Update();
	}
	
	void Update () {
		worldSpline.coords = new Vector3[localCoords.Length];
		for(int i = 0; i < localCoords.Length; i++) {
			// Rebuilt every frame, so moving the transform moves the world spline.
			worldSpline.coords[i] = this.transform.localToWorldMatrix.MultiplyPoint3x4(localCoords[i]);
		}
		worldSpline.Update();
	}
	
	public void Duplicate(InteractiveSpline other) {
		// Shares the other's spline object rather than copying it.
		worldSpline = other.worldSpline;
	}
	
	public CubicSpline localSpline {
		get {
			Vector3[] newCoords = new Vector3[worldSpline.coords.Length];
			for(int i = 0; i < worldSpline.coords.Length; i++) {
				newCoords[i] = this.transform.worldToLocalMatrix.MultiplyPoint3x4(worldSpline.coords[i]);
			}
			return new CubicSpline(newCoords);
		}
		set {
			Vector3[] newCoords = new Vector3[value.coords.Length];
			for(int i = 0; i < value.coords.Length; i++) {
				newCoords[i] = this.transform.localToWorldMatrix.MultiplyPoint3x4(value.coords[i]);
			}
			worldSpline.coords = newCoords;
			worldSpline.Update();
		}
	}
	
	void OnDrawGizmos () {}
}
