using UnityEngine;

public class Nullnode : MonoBehaviour {

	// Use this for initialization
	bool hide = true;
	void Start () {
		if(hide){
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		
		foreach (Renderer renderer in renderers)
			renderer.enabled = false;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
