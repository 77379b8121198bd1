using UnityEngine;

public class Rotator2 : MonoBehaviour {
	public Quaternion targetRotation;
	// Use this for initialization
	void Start () {
	
		targetRotation = transform.rotation;
	}
	
	// Update is called once per frame
	void FixedUpdate () {

		transform.rotation = Quaternion.Slerp (transform.rotation, targetRotation, 0.075f);
		
	}
}
