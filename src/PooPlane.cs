/*
 * Moves an enemy upward at a set speed. It loses health while something stays in its trigger, and
 * at zero it scores and explodes; if it passes y = 10, it ends the game.
 */
using UnityEngine;

public class PooPlane : MonoBehaviour
{
	public GameObject explosie;
	float health = 1f;
	public float velocity = 200f;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	void FixedUpdate()
	{
		transform.position += Vector3.up*velocity*Time.fixedDeltaTime;
	}
	
	// Update is called once per frame
	void Update()
	{
		// Green and blue follow health, so the tint fades from white to red as health drops.
		renderer.material.SetColor("_TintColor", new Color(1, health, health));
		if(transform.position.y > 10f)
		{
			GameObject.Find("Player").GetComponent<Player>().GG();
		}
	}
	
	void OnTriggerStay(Collider collide)
	{
		// Each physics step of contact costs 0.02, so health from 1 goes below zero after about 50
		// steps.
		health -= 0.02f;
		transform.position += Random.insideUnitSphere*0.7f;
		if(health < 0)
		{
			GameObject.Find("Player").GetComponent<Player>().AddScore();
			Remove();
		}
	}
	
	public void Remove()
	{
		Instantiate(explosie, transform.position, Quaternion.identity);
		Destroy(gameObject);
	}
}
