/*
 * Sets the attached TextMesh's text once at start, then moves the object upward at 150 units per
 * second.
 */
using UnityEngine;

public class Credits : MonoBehaviour {
    // Use this for initialization
    void Start () {
		GetComponent<TextMesh>().text = "Art: Mira Hollant\n\nCode: Tobbe\n\nMusic: Metal - JT in Space (Fennick Remix)";
    }
    
	void FixedUpdate()
	{
		transform.position += Vector3.up*150*Time.fixedDeltaTime;
	}
}
