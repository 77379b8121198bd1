/*
 * Destroys its own game object destroyAfter seconds after Start, using a coroutine.
 */
using UnityEngine;
using System.Collections;

public class DestroyAfter : MonoBehaviour {
	public float destroyAfter = 5f;
	
	void Start () {
		StartCoroutine(Remove(destroyAfter));
	}
	
	IEnumerator Remove(float time) {
		yield return new WaitForSeconds(time);
		Destroy(gameObject);
	}
}
