using UnityEngine;
using System.Collections.Generic;

public class TimedEvents : MonoBehaviour {
	public float currentTime;

	public bool TESTING = true;

	List<float> pastEvents = new List<float> ();

	// Use this for initialization
	void Start () {
		pastEvents.Clear ();
	}

	public void UpdateTimer(){
		currentTime = Time.time;
		if(audio.enabled){
			currentTime = audio.time;
			if (Input.GetKeyDown (KeyCode.RightArrow) && TESTING) {
				audio.time += (3.38028f);
			}
		}
		else if (TESTING) {   //Testing: use the right arrow key to speed up time.
			float m = Input.GetAxis("Horizontal");
			float s = .05f;
			if(Input.GetKey (KeyCode.LeftShift)) s = .2f;
			if(m > 0) Time.timeScale += m*s;
			
			//If the left arrow is pressed normalize speed back to 1
			if(m < 0) Time.timeScale = 1;
			if(Time.timeScale > 1.01f){
				float u = Time.timeScale - 1;
				u *= .98f;
				Time.timeScale = u + 1;
				
			}
		}
		
		if(Input.GetKeyDown (KeyCode.Space)){
			print(currentTime.ToString("N3") + "f");
		}
	}

	public bool CheckTrigger(float seconds){
		if(currentTime >= seconds){
			foreach(float m in pastEvents){
				if(m == seconds) return false;
			}
			pastEvents.Add (seconds);
			return true;
		}
		return false;
	}
}
