/*
 * Once switched on, cycles the children through a looping stack of heights with pulsing width. Its
 * clock starts negative and speeds up as it nears zero.
 */
using UnityEngine;

public class animeaals : MonoBehaviour {
	protected Transform _transform;
	protected float _time;
	
	public bool on = false;
	
	void Start () {
		_transform = transform;
		_time = -_transform.childCount;
	}
	
	void Update () {
		if(!on) { return; }
		if(_time < 0) {
			// The rate climbs from 1 per second at -childCount to 5 at zero, which eases the
			// children in.
			_time += Time.deltaTime * (5 - 4 * Mathf.Abs(_time / _transform.childCount));
		} else {
			_time += Time.deltaTime * 5;
		}
		for(int i = 0; i < _transform.childCount; i++) {
			Vector3 pp = _transform.GetChild(i).localPosition;
			Vector3 ss = _transform.GetChild(i).localScale;
			
			if(_time < 0) {
				pp.y = (_time + i) * 1.5f - 1.5f;
			} else {
				// Past zero, the modulo wraps each child back to the bottom of the stack.
				pp.y = ((_time + i) % transform.childCount) * 1.5f - 1.5f;
			}
			if(_time < 0) {
				ss.x = 1 + ((_time + i * i) % transform.childCount) * 0.1f;
			} else {
				ss.x = 1 + ((_time + i * i) % transform.childCount) * 0.1f;
			}
			ss.z = ss.x;
			
			_transform.GetChild(i).localPosition = pp;
			_transform.GetChild(i).localScale = ss;
		}
	}
}
