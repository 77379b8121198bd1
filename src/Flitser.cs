/*
 * The full-screen flash. SetColor shows a colour on this object's material at once; every frame
 * after that its alpha fades by itself, from 1 to 0 in fadeTime seconds.
 */
using UnityEngine;

public class Flitser : MonoBehaviour {
	public float fadeTime = 0.5f;
	protected Color _color = new Color(0, 0, 0, 0);
	
	public void SetColor(Color flitsColor) {
		_color = flitsColor;
		renderer.material.color = _color;
	}
	
	void Update () {
		_color.a = Mathf.Max(0, _color.a - Time.deltaTime / fadeTime);
		renderer.material.color = _color;
	}
}
