using UnityEngine;

public class TimedLight : MonoBehaviour {
	public int toggleOffBeat;
	
	AudioSource music;

	// Use this for initialization
	void Start () {
		music = GameObject.Find ("_MAINOBJECT").audio;
	}

	// Update is called once per frame
	void Update () {
		float beatTime = 7.741935f;
		float intervalTime = beatTime/16;
		float time = music.time;
		int beat = Mathf.FloorToInt(time/intervalTime);
		
		int cycleBeat = (beat%3)+1;
		if(cycleBeat == toggleOffBeat){
			//Turn light off
			GetComponentInChildren<Light>().enabled = false;
		}else{
			//Turn light on
			GetComponentInChildren<Light>().enabled = true;
		}
	}
}
