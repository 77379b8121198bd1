using UnityEngine;

public class Hamer : MonoBehaviour
{
	AudioSource music;
	int beat;
	
	// Use this for initialization
	void Start ()
	{
		music = GameObject.Find("_DEMO").audio;
	}
	
	// Update is called once per frame
	void Update ()
	{
		const float BLOCKTIME = 3.38028f;
		float beatTime = BLOCKTIME/8;
		float time = music.time;
		int b = Mathf.FloorToInt(time/beatTime);
		if(b != beat)
		{
			animation.Stop();
			animation.Play("hamer");
			beat = b;
		}
	}
}
