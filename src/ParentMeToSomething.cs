using UnityEngine;

public class ParentMeToSomething : MonoBehaviour {
	public Transform parentTransform;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = parentTransform.position;
	}
}
