/*
 * Aims this object between a list of targets by a fractional index. The sibling FollowCurve then
 * blends in its path direction and moves the object along the rail.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LookAtObject : MonoBehaviour {
	public float id = 0;
	public Transform[] objects;
	void Update () {
		if(objects == null || objects.Length == 0) { return; }
		float id1 = Mathf.Clamp(id, 0, objects.Length - 1);
		Quaternion rot;
		if(id1 == objects.Length - 1) {
			rot = Quaternion.LookRotation(objects[(int)id1].position - transform.position);
		} else {
			// An id of 1.25 turns 25% of the way from facing object 1 toward facing object 2.
			rot = Quaternion.Slerp(Quaternion.LookRotation(objects[(int)id1].position - transform.position), Quaternion.LookRotation(objects[(int)id1 + 1].position - transform.position), id1 % 1);
		}
		rot = GetComponent<FollowCurve>().doUpdate(rot);
		transform.rotation = Quaternion.Slerp(transform.rotation, rot, 0.2f);
	}
}
