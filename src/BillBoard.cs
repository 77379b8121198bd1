/*
 * Every frame, turns this object to face the main camera.
 */
using UnityEngine;

public class BillBoard : MonoBehaviour {
	void Update () {
		transform.LookAt(Camera.mainCamera.transform.position, Vector3.up);
	}
}
