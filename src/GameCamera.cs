/*
 * Each step, restores the rotation saved at Start, so shake never builds up. While paniek is set,
 * it adds a random shake and makes the glow intensity follow a sine wave between 0 and
 * 2×intensity.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
	public bool paniek = false;
	Quaternion origRot;
	public float shake = 1f;
	public float sinSpeed = 1f;
	public float intensity = 1f;
	
	// Use this for initialization
	void Start ()
	{
		origRot = transform.rotation;
	}
	
	void FixedUpdate()
	{
		transform.rotation = origRot;
		
		if(paniek)
		{
			transform.Rotate(Random.insideUnitSphere*shake);
			GetComponent<GlowEffect>().glowTint = Color.white*0.5f;
			GetComponent<GlowEffect>().glowIntensity = (Mathf.Sin(Time.time*sinSpeed)+1)*intensity;
		}
		else
		{
			GetComponent<GlowEffect>().glowTint = Color.white*0.1f;
			GetComponent<GlowEffect>().glowIntensity = 1;
		}
	}
}
