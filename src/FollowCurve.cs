/*
 * Keeps a resampled copy of a spline rail. Each frame LookAtObject calls doUpdate, which eases
 * this object toward the node picked by time and blends the path direction into the given
 * rotation. Nothing here advances time.
 */
using UnityEngine;

public class FollowCurve : MonoBehaviour {
	public InteractiveSpline rail;
	public float time = 0;
	
	protected CubicSpline _bakedRail;
	
	public float tangency = 1;
	protected float _timeConversion;
	
	// Use this for initialization
	void Start () {
		_bakedRail = rail.worldSpline.resampledSpline(rail.arcLength / rail.gizmoSteps);
		_timeConversion = _bakedRail.maxParam / rail.worldSpline.maxParam;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public Quaternion doUpdate(Quaternion inRotation) {
		float t = time * _timeConversion;
		int i = (int)t;
		t %= 1;
		if(_bakedRail == null || _bakedRail.parsedCoords.Length == 0) { return inRotation; }
		// The index is the baked node at time scaled by the rail-to-baked ratio, clamped to the
		// node range.
		i = Mathf.Clamp(i, 0, _bakedRail.parsedCoords.Length - 1);
		// Moves 20% of the way on each call, smoothing the jumps between nodes.
		transform.position = Vector3.Lerp(transform.position, _bakedRail.parsedCoords[i].coord, 0.2f);
		return Quaternion.Slerp(inRotation, Quaternion.LookRotation(_bakedRail.parsedCoords[i].outtan - _bakedRail.parsedCoords[i].coord), tangency);
	}
	
	void OnDrawGizmos () {
		if(_bakedRail == null) { return; }
		for(int i = 0; i < _bakedRail.parsedCoords.Length - 1; i++) {
			Gizmos.color = Color.red;
			Gizmos.DrawLine(_bakedRail.parsedCoords[i].coord, _bakedRail.parsedCoords[i+1].coord);
			
			Gizmos.color = Color.green;
			Gizmos.DrawLine(_bakedRail.parsedCoords[i].coord, _bakedRail.parsedCoords[i].outtan);
		}
	}
}
