/*
 * At start, gives each child ray mesh one random vertex colour and makes it face the camera
 * through BillBoard.
 */
using UnityEngine;

public class CausticRays : MonoBehaviour {
	// Use this for initialization
	void Start () {
		for(int i = 0; i < transform.childCount; i++) {
			MeshFilter f = transform.GetChild(i).GetComponent<MeshFilter>();
			if(f != null && f.mesh != null) {
				// Integer ranges give every channel, alpha included, a value from 0 to 254/255.
				Color c =  new Color(Random.Range(0, 255) / 255.0f, Random.Range(0, 255) / 255.0f, Random.Range(0, 255) / 255.0f, Random.Range(0, 255) / 255.0f);
				Color[] cc = f.mesh.colors;
				for(int j = 0; j < cc.Length; j++) { cc[j] = c; }
				f.mesh.colors = cc;
			}
			
			transform.GetChild(i).gameObject.AddComponent<BillBoard>();
		}
	}
}
