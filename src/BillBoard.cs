/*
 * Every frame, rotates this object using the main camera's offset from it.
 */
using UnityEngine;

public class BillBoard : MonoBehaviour {
	void Update () {
		transform.LookAt(Camera.mainCamera.transform.position - transform.position, Vector3.up);
	}
}
