/*
 * Moves every child along a resampled copy of a spline rail and turns each to face along the path.
 * Each child trails the one before it by 0.1 of the rail parameter. Start bakes the rail once; in
 * the editor it is rebaked every frame so edits show at once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class fishflagcurve : MonoBehaviour {
	public InteractiveSpline rail;
	public float time = 0;
	protected float _time;
	
	protected CubicSpline _bakedRail;
	
	public float tangency = 1;
	protected float _timeConversion;
	
	public float playbackSpeed = 1;
	
	void Start () {
		_bakedRail = rail.worldSpline.resampledSpline(rail.arcLength / rail.gizmoSteps);
		// Ratio that maps a rail parameter to an index into the baked nodes.
		_timeConversion = _bakedRail.maxParam / rail.worldSpline.maxParam;
		_time = time;
	}
	
	void Update () {
		if(Application.isEditor) {
			_bakedRail = rail.worldSpline.resampledSpline(rail.arcLength / rail.gizmoSteps);
			_timeConversion = _bakedRail.maxParam / rail.worldSpline.maxParam;
		}
		_time += Time.deltaTime * playbackSpeed;
		// Wraps playback so the children loop over the rail.
		_time %= rail.worldSpline.maxParam;
		for(int i = 0; i < transform.childCount; i++) {
			Transform f = transform.GetChild(i);
			doUpdate(f, i * 0.1f);
		}
	}
	
	public void doUpdate(Transform target, float offset) {
		float t = (_time + offset) * _timeConversion;
		int i = (int)t;
		t %= 1;
		i = Mathf.Clamp(i, 0, _bakedRail.parsedCoords.Length - 1);
		if(_bakedRail.parsedCoords.Length == 0) { return; }
		target.position = _bakedRail.parsedCoords[i].coord;
		// The position snaps to the baked node; a tangency of 1 turns fully toward that node's out
		// handle, and smaller values ease toward it.
		target.rotation = Quaternion.Slerp(target.rotation, Quaternion.LookRotation(_bakedRail.parsedCoords[i].outtan - _bakedRail.parsedCoords[i].coord), tangency);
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
