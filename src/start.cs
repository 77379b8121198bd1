/*
 * Runs the closing credits as a timeline measured in seconds since BeginCreditsScene. _on is 0
 * while idle, 1 during the opening camera glide and 2 for the credits. Phase 2 tests its time
 * bands from latest to earliest, so exactly one band acts each frame.
 */
using UnityEngine;

public class start : MonoBehaviour {
	protected int _on = 0;
	protected float _time;
	public Transform _endLogo;
	protected Material _endLogoMaterial;
	/// <summary>
	/// Sent as _Spread to the logo material; between 26 and 27 seconds, x shrinks by 0.6 and y
	/// grows by 0.5 per second.
	/// </summary>
	protected Vector4 _endLogoDeform = new Vector4(0, 0 ,1, 1);
	protected Material _endBlackness;
	protected bool _raysHidden;
	public Transform[] _points;
	public GameObject fadeout;
	
	// Use this for initialization
	void Start () {
		_endLogoMaterial = _endLogo.gameObject.renderer.material;
		_endBlackness = fadeout.renderer.material;
	}
	
	// Update is called once per frame
	void Update () {
		if(_on > 0) {
			_time += Time.deltaTime;
		}
		if(_on == 1) {
			// The glide switches away at 6 seconds, so it covers at most 6/7 of the way between
			// the two points.
			if(_time < 6) {
				// move camera around
				transform.position = Vector3.Lerp(_points[0].position, _points[1].position, _time / 7.0f);
				transform.rotation = Quaternion.Slerp(_points[0].rotation, _points[1].rotation, _time / 7.0f);
			} else {
				// enable credits p.0
				_on = 2;
				GetComponent<LookAtObject>().enabled = true;
				FollowCurve f = GetComponent<FollowCurve>();
				f.enabled = true;
				transform.position = f.rail.worldSpline.PointAt(0);
				transform.LookAt(f.rail.worldSpline.PointAt(0.05f));
				
				Animation attractorAnimation = GameObject.Find("attractor").GetComponent<Animation>();
				Animation cameraAnimation = GetComponent<Animation>();
				cameraAnimation.enabled = true;
				attractorAnimation.enabled = true;
				cameraAnimation["CredCam"].speed = 2;
				attractorAnimation["explosion"].speed = 2;
				cameraAnimation.Play();
				attractorAnimation.Play();
			}
		} else if(_on == 2) {
			if(_time > 29) {
				// end
				if(!GameObject.Find("Sound2").audio.isPlaying)
					Application.Quit();
			} else if(_time > 27.6f) {
				// play bwomah
				if(!GameObject.Find("Sound2").audio.isPlaying) {
					GameObject.Find("Sound2").audio.Play();
					// Starts playback, then seeks to 18 seconds; the isPlaying test stops it from
					// restarting each frame, and the quit waits for it to finish.
					GameObject.Find("Sound2").audio.time = 18;
				}
			} else if(_time > 27.5f) {
				// get logo out of the way
				Vector3 scale = _endLogo.localScale;
				scale.z = 0;
				_endLogo.localScale = scale;
				
				// lower fog so the player can see
				GetComponent<GlobalFog>().height -= 0.5f;
			} else if(_time > 27) {
				if(!_raysHidden) {
					// This guard is needed because GameObject.Find does not return inactive
					// objects.
					_raysHidden = true;
					// stop caustic rays from lighting fog; scientifically incorrect but aesthetically pleasing
					GameObject rays = GameObject.Find("causticRays");
					rays.SetActive(false);
				}
				// cover background with a logo, loll
				Vector3 scale = _endLogo.localScale;
				// Multiplies by 0.5 minus a tenth of the frame time, about 0.498 at 60 frames per
				// second, so the depth nearly halves each frame.
				scale.z *= 0.5f - Time.deltaTime + 0.9f * Time.deltaTime;
				_endLogo.localScale = scale;
				
				// lower fog so the player can see
				GetComponent<GlobalFog>().height -= 0.5f;
			} else if(_time > 26) {
				// zoom logo
				_endLogoDeform.x -= Time.deltaTime * 0.6f;
				_endLogoDeform.y += Time.deltaTime * 0.5f;
				_endLogoMaterial.SetVector("_Spread", _endLogoDeform);
				
				// fade background in
				_endBlackness.SetColor("_Color", new Color(0, 0, 0, _time - 26));
				
				// lower fog so the player can see
				GetComponent<GlobalFog>().height -= 0.5f;
			} else if(_time > 25) {
				// fade logo in
				float c = _time - 25;
				_endLogoMaterial.SetColor("_Color", new Color(c, c, c));
			}
		}
	}
	
	public void BeginCreditsScene() {
		_on = 1;
		foreach(animeaals a in FindObjectsOfType(typeof(animeaals))) {
			a.on = true;
		}
		foreach(ExplodePieces e in FindObjectsOfType(typeof(ExplodePieces))) {
			e.enabled = true;
		}
	}
}
