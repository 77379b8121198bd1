/*
 * Moves each child shard away from its start as a pure function of the demo's shared clock, so
 * running time backwards puts the object back together. Awake caches each child's base position,
 * its world-space bounds centre and a random velocity. Update rebuilds every position from that
 * cache each frame. An optional boost region adds time to shards inside it, pushing them further
 * along. The region is a sphere at timeBoost, or a tube tapering to timeBoostEndPoint, and each
 * end's radius is its x scale.
 */
using UnityEngine;

public class ExplodePieces : MonoBehaviour {
	public Vector3 minForce = new Vector3(2,2,2);
	public Vector3 maxForce = new Vector3(10,10,10);
	
	public float gravityScale = 1;
	
	public float timeOffset = 0;
	
	/// <summary>
	/// Seconds added on the boost axis, fading to zero at the region's edge.
	/// </summary>
	public float timeBoostAmount = 2;
	public Transform timeBoost = null;
	public Transform timeBoostEndPoint = null;
	
	public float playbackTimeScale = 1;
	
	protected Vector3[] direction;
	protected Vector3[] currentDirection;
	protected int numShards;
	
	protected Transform[] children;
	protected Vector3[] basePositions;
	protected Vector3[] baseCentroids;
	protected Vector3[] restPositions;
	
	protected bool[] resting;
	protected float[] landOffsetTime;
	protected Demoscene _demo;
	
	void Awake () {
		Cache();
	}
	
	void Cache() {
		numShards = transform.childCount;
		direction = new Vector3[numShards];
		children = new Transform[numShards];
		basePositions = new Vector3[numShards];
		baseCentroids = new Vector3[numShards];
		restPositions = new Vector3[numShards];
		resting = new bool[numShards];
		landOffsetTime = new float[numShards];
		
		_demo = GameObject.Find("_DEMO").GetComponent<Demoscene>();
		
		for(int i = 0; i < numShards; i++) {
			children[i] = transform.GetChild(i);
			basePositions[i] = children[i].localPosition;
			// Captured once in world space, so the boost test uses where the shard started, not
			// where it has flown.
			baseCentroids[i] = children[i].gameObject.renderer.bounds.center;
			resting[i] = false;
			
			// A random unit direction, scaled on each axis by one magnitude drawn between minForce
			// and maxForce; with the defaults, a draw of 0.5 scales each axis by 6.
			direction[i] = new Vector3(Random.Range(-1.0f,1.0f), Random.Range(-1.0f,1.0f), Random.Range(-1.0f,1.0f)).normalized;
			Vector3 forceRange = maxForce - minForce;
			float forceFraction = Random.Range(0.0f, 1.0f);
			Vector3 force = forceRange * forceFraction + minForce;
			direction[i] = new Vector3(direction[i].x * force.x, direction[i].y * force.y, direction[i].z * force.z);
		}
	}
	
	void OnDrawGizmos() {
		if(timeBoost != null) {
			Gizmos.DrawWireSphere(timeBoost.position, timeBoost.localScale.x);
			if(timeBoostEndPoint != null) {
				Gizmos.DrawWireSphere(timeBoostEndPoint.position, timeBoostEndPoint.localScale.x);
				Gizmos.DrawLine(timeBoost.position, timeBoostEndPoint.position);
				Vector3 centreLine = (timeBoostEndPoint.position - timeBoost.position);
				Vector3 perp = Vector3.Cross(Vector3.up, centreLine).normalized;
				Vector3 nextPerp = Vector3.Cross(perp, centreLine).normalized;
				Gizmos.DrawLine(timeBoost.position + perp * timeBoost.localScale.x, timeBoostEndPoint.position + perp * timeBoostEndPoint.localScale.x);
				Gizmos.DrawLine(timeBoost.position + nextPerp * timeBoost.localScale.x, timeBoostEndPoint.position + nextPerp * timeBoostEndPoint.localScale.x);
				Gizmos.DrawLine(timeBoost.position - perp * timeBoost.localScale.x, timeBoostEndPoint.position - perp * timeBoostEndPoint.localScale.x);
				Gizmos.DrawLine(timeBoost.position - nextPerp * timeBoost.localScale.x, timeBoostEndPoint.position - nextPerp * timeBoostEndPoint.localScale.x);
			}
		}
	}
	
	void Update () {
		for(int i = 0; i < numShards; i++) {
			Vector3 newPos = basePositions[i];
			float localTime = (_demo.currentTime + timeOffset) * playbackTimeScale;
			
			if(timeBoost != null) {
				Vector3 closestPoint = Vector3.zero;
				float thisSize = 0;
				if(timeBoostEndPoint != null) {
					Vector3 dir = timeBoostEndPoint.position - timeBoost.position;
					float mag = dir.magnitude;
					dir /= mag;
					
					// Projects the shard centre onto the boost segment and clamps it there; with a
					// length of 10, where 4 gives interpolant 0.4, so end radii 2 and 4 blend to
					// 2.8.
					float where = Vector3.Dot(baseCentroids[i] - timeBoost.position, dir);
					where = Mathf.Clamp(where, 0, mag);
					closestPoint = dir*where + timeBoost.position;
					
					float interpolant = where / mag;
					thisSize = (1 - interpolant) * timeBoost.localScale.x + interpolant * timeBoostEndPoint.localScale.x;
				} else {
					closestPoint = timeBoost.position;
					thisSize = timeBoost.localScale.x;
				}
				
				// if the closest point on the spline to the piece is within the boost region, then boost away
				float distsqr = (baseCentroids[i] - closestPoint).sqrMagnitude;
				// Falls from 1 on the axis to 0 at the radius; a shard half a radius away gets
				// 0.75 of timeBoostAmount.
				float power = 1 - (distsqr / (thisSize * thisSize));
				if(power > 0) {
					localTime += power * timeBoostAmount;
				}
			}
			
			// A resting shard stays put until its local time drops below landOffsetTime again.
			if(resting[i]) {
				if(localTime < landOffsetTime[i]) {
					resting[i] = false;
				} else {
					continue;
				}
			}
			
			if(localTime > 0) {
				// Moves by sqrt of time along the direction plus gravity times time; at local time
				// 4 that is 2 times the direction plus 4 times the scaled gravity.
				newPos += direction[i] * Mathf.Sqrt(localTime) + Physics.gravity * localTime * gravityScale;
			}
			
			// Written every frame, so a non-positive local time returns the shard to its base
			// position.
			children[i].localPosition = newPos;
		}
	}
}
