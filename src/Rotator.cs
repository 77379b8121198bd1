/*
 * Each four-second cycle of Time.time gives a y acceleration of +100 for the first two seconds and
 * -100 for the other two. A friction multiplier of 1 means no damping.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
	public Vector3 rotationSpeed = Vector3.zero;
	public Vector3 rotationAccel = Vector3.zero;
	public float rotationFrictionMultiplier = 1f;

	// Use this for initialization
	void Start() {
	}

	void FixedUpdate() {
		if(Time.time % 4 < 2f)
		{
			rotationAccel.y = 100f;
		}
		else
		{
			rotationAccel.y = -100f;
		}
		
		rotationSpeed += rotationAccel*Time.fixedDeltaTime;
		
		rotationSpeed *= rotationFrictionMultiplier;

		transform.Rotate(rotationSpeed*Time.fixedDeltaTime, Space.Self);
	}
}
