/*
 * Every frame, also in the editor, copies the target's world position onto this object when a
 * target is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class pointconstraint : MonoBehaviour {
	
	public Transform target = null;
	protected Transform _mytransform;
	// Use this for initialization
	void Start () {
		_mytransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(target != null) {
			_mytransform.position = target.position;
		}
	}
}
