/*
 * Scripts the demo as a timeline. Each frame Update advances the inherited timer and tests every
 * event time with CheckTrigger. It runs the matching block, which moves the logo, places and
 * configures the DemoCamera, flashes the flitser, spawns blood particles and shoutout text in the
 * tunnel, and finally switches to the credits camera. Event times are built from BLOCKTIME and its
 * half and eighth. DoBlood and SpawnText are the helper steps called from those blocks.
 */
using UnityEngine;

public class Demoscene : TimedEvents
{
	/// <summary>
	/// BLOCKTIME is the basic unit of the timeline; HALFTIME is half of it, about 1.69, and GANG is
	/// an eighth, about 0.4225.
	/// </summary>
	const float BLOCKTIME = 3.38028f;
	const float HALFTIME = BLOCKTIME/2f;
	const float GANG = BLOCKTIME/8;
	public DemoCamera cam;
	public GameObject LogoPlane;
	public GameObject johnnyBieber;
	public GameObject johnVLEES;
	public Flitser flitser;
	public GameObject hamers;
	public GameObject blood;
	public Transform tunnelParentCamera;
	public Transform tunnelParentShoutouts;
	public Transform tunnelParentOutline;
	private string[] shoutoutStrings = new string[] {"fairlight", "farbrausch", "asd", "half bit cheese", "darklite", "phantom", "joey tempest", "razor", "scenesat", "ctrl alt test", "kewlers", "desire", "cncd", "trsi", "dekadence", "ghosttown", "loonies", "elude", "dss", "okkie", "playpsyco", "dub", "subdream", "rgba", "brain control", "pandacube", "billy mays", "samson", "gert", "bassie", "adriaan"};
	public GameObject[] letters;
	public GameObject shoutoutPrefab;
	public GameObject streepkes;
	public GameObject tunnelAids;
	public GameObject creditsParent;
	public GameObject creditsCamera;
	public GameObject Fishes;
	public GameObject logoPrefab;

	// Use this for initialization
	void Start ()
	{
		// Starts the shoutout and outline animations 0.35 ahead of the camera's, then runs all
		// three at half speed.
		tunnelParentShoutouts.parent.animation["Take 001"].time += 0.35f;
		tunnelParentOutline.parent.animation["Take 001"].time += 0.35f;
		tunnelParentCamera.parent.animation["Take 001"].speed = 0.5f;
		tunnelParentOutline.parent.animation["Take 001"].speed = 0.5f;
		tunnelParentShoutouts.parent.animation["Take 001"].speed = 0.5f;
		// Stays off until the credits block switches cameras.
		creditsCamera.camera.enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		UpdateTimer();
		
		// logoTime is 4 blocks, about 13.52. bloodTime is 9 blocks, about 30.42, priesterTime is
		// 10 blocks, about 33.80, and creditsTime is 18 blocks, about 60.85.
		float logoTime = BLOCKTIME*4;
		float bloodTime = logoTime+BLOCKTIME*5;
		float priesterTime = BLOCKTIME*10;
		float creditsTime = BLOCKTIME*18;

		if (CheckTrigger(0)) {
			LogoPlane.transform.position = new Vector3(-12f, 0f, -42f);
			cam.camera.backgroundColor = Color.black;
			cam.transform.position = new Vector3(0f,0f,-50f);
			cam.camera.farClipPlane = 10f;
			flitser.SetColor(Color.white);
			cam.SetGlow(0.1f);
			streepkes.SetActive(false);
			tunnelAids.SetActive(false);
			johnVLEES.SetActive(false);
		}
		
		if(CheckTrigger(1))
		{
			Fishes.transform.localPosition += new Vector3(2000,3000,2000);
		}
		
		// Eight steps, one GANG apart, starting at one BLOCKTIME.
		for (int i = 0; i < 8; i++) {
			float logoT = BLOCKTIME+i*GANG;
			if (CheckTrigger(logoT)) {
				Vector3 pos = LogoPlane.transform.position;
				// Step i puts the logo at x = -12 + (i+1)*1.5, so x goes from -10.5 at i = 0 to 0
				// at i = 7.
				pos.x = -12f+(i+1)*1.5f;
				LogoPlane.transform.position = pos;
			}
		}
		if (CheckTrigger(BLOCKTIME*2)) {
			cam.cameraShake = 0.35f;
		}
		if (CheckTrigger(BLOCKTIME*2.5f)) {
			LogoPlane.transform.position = new Vector3(-0.6591582f, 0.8062186f, -45.34751f);
			cam.cameraShake = 0.5f;
			cam.PartyTime(0.5f,2f,50,100);
		}
		if (CheckTrigger(BLOCKTIME*3)) {
			LogoPlane.transform.position = new Vector3(-1.692834f, 1.991812f, -47.95872f);
			cam.cameraShake = 0.8f;
			cam.PartyTime(0.6f,4f,50,100);
		}
		if (CheckTrigger(BLOCKTIME*3.5f)) {
			cam.cameraShake = 1f;
			cam.PartyTime(0.7f,10f,20,100);
		}
		// The logo part ends here. The camera is reset and placed at CamPos1, then given an upward
		// velocity; the scene's CamPos objects are looked up by name with GameObject.Find.
		if (CheckTrigger(logoTime)) {
			LogoPlane.SetActive(false);
			streepkes.SetActive(true);
			cam.PartyTimeIsOVER();
			cam.cameraShake = 0f;
			cam.camera.farClipPlane = 10000;
			cam.Reset();
			cam.PositionLikeObject(GameObject.Find("CamPos1"));
			cam.moveVelocity = new Vector3(0f, 250f, 0f);
		}
		if (CheckTrigger(logoTime+HALFTIME)) {
			cam.PositionLikeObject(GameObject.Find("CamPos2"));
			cam.lookMode = CameraLookMode.LookAtTarget;
			cam.target = johnnyBieber.transform;
			cam.moveVelocity = new Vector3(0f, 250f, 0f);
		}
		if (CheckTrigger(logoTime+BLOCKTIME)) {
			cam.Reset();
			cam.PositionLikeObject(GameObject.Find("CamPos3"));
			cam.cameraShake = 0.5f;
		}
		if (CheckTrigger(logoTime+BLOCKTIME+HALFTIME)) {
			cam.PositionLikeObject(GameObject.Find("CamPos4"));
		}
		if (CheckTrigger(logoTime+BLOCKTIME*2)) {
			cam.PositionLikeObject(GameObject.Find("CamPos5"));
		}
		if (CheckTrigger(logoTime+BLOCKTIME*2+HALFTIME)) {
			cam.PositionLikeObject(GameObject.Find("CamPos6"));
			cam.cameraShake = 1;
		}
		if (CheckTrigger(logoTime+BLOCKTIME*3)) {
			cam.PositionLikeObject(GameObject.Find("CamPos7"));
			cam.cameraShake = 1;
		}
		if (CheckTrigger(logoTime+BLOCKTIME*3+HALFTIME)) {
			cam.PositionLikeObject(GameObject.Find("CamPos8"));
			cam.cameraShake = 1;
		}
		if (CheckTrigger(logoTime+BLOCKTIME*4)) {
			cam.PositionLikeObject(GameObject.Find("CamPos9"));
			hamers.animation.Play();
			cam.lookMode = CameraLookMode.RotateLocal;
			cam.rotationVelociy = new Vector3(0.5f,0,0);
			cam.cameraShake = 0.5f;
		}
		// Eight DoBlood calls follow, one GANG apart, each flashing a different colour.
		if (CheckTrigger(bloodTime)) {
			cam.Reset();
			cam.PositionLikeObject(GameObject.Find("CamPos10"));
			
			DoBlood(new Color(1f,0,0));
		}
		if (CheckTrigger(bloodTime+GANG)) {
			DoBlood(new Color(1f,0,1f));
			johnVLEES.SetActive(true);
			johnnyBieber.SetActive(false);
			// Sets the offset as the negative of the time two GANGs after bloodTime.
			johnVLEES.GetComponent<ExplodePieces>().timeOffset = -bloodTime-GANG-GANG;
		}
		if (CheckTrigger(bloodTime+GANG+GANG)) {
			DoBlood(new Color(0,0,1f));
		}
		if (CheckTrigger(bloodTime+GANG+GANG+GANG)) {
			DoBlood(new Color(0,1f,1f));
		}
		if (CheckTrigger(bloodTime+GANG+GANG+GANG+GANG)) {
			cam.PositionLikeObject(GameObject.Find("CamPos11"));
			DoBlood(new Color(0,1f,0));
		}
		if (CheckTrigger(bloodTime+GANG+GANG+GANG+GANG+GANG)) {
			DoBlood(new Color(1f,1f,0));
		}
		if (CheckTrigger(bloodTime+GANG+GANG+GANG+GANG+GANG+GANG)) {
			DoBlood(new Color(1f,0.5f,0));
		}
		if (CheckTrigger(bloodTime+GANG+GANG+GANG+GANG+GANG+GANG+GANG)) {
			DoBlood(new Color(1f,0,0));
		}
		// The camera is parented to the tunnel camera transform at zero local offset, so it
		// follows that animation from here on.
		if (CheckTrigger(priesterTime)) {
			flitser.gameObject.SetActive(false);
			cam.Reset();
			cam.transform.parent = tunnelParentCamera;
			cam.transform.localPosition = Vector3.zero;
			cam.transform.localRotation = Quaternion.identity;
			cam.SetGlow(0.5f);
			streepkes.SetActive(false);
			tunnelAids.SetActive(true);
		}
		// Runs twice the number of strings, and i/2 picks each string for two spawns in a row. The
		// 31 strings give 62 spawns, one GANG apart. The last comes about 59.59 in, before
		// creditsTime.
		for (int i = 0; i < shoutoutStrings.Length*2; i++) {
			float shoutoutTime = priesterTime+0.01f+i*GANG; // + 0.01f so that it comes out of the screen.
			if (CheckTrigger(shoutoutTime)) {
				SpawnText(shoutoutStrings[i/2]);
			}
		}
		// Slows the outline animation two GANGs before credits.
		if (CheckTrigger(creditsTime-GANG-GANG)) {
			tunnelParentOutline.parent.animation["Take 001"].speed = 0.13f;
		}
		
		// Hands rendering from the main camera to the credits camera and calls BeginCreditsScene
		// on its start component. It also moves Fishes back by the same amount added at trigger 1.
		if (CheckTrigger(creditsTime)) {
			creditsParent.SetActive(true);
			Camera.main.enabled = false;
			creditsCamera.camera.enabled = true;
			creditsCamera.GetComponent<start>().BeginCreditsScene();
			hamers.SetActive(false);
			Fishes.transform.localPosition -= new Vector3(2000,3000,2000);
		}
		if (CheckTrigger(creditsTime+BLOCKTIME*3)) {
			flitser.SetColor(new Color(1f,1f,1f,0.4f));
			flitser.gameObject.SetActive(true);
		}
		
		// When the track is not playing, it is started again at zero volume.
		if(!audio.isPlaying)
		{
			audio.volume = 0f;
			audio.Play();
		}
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
	
	/// <summary>
	/// Sets the flitser colour, then emits 10 particles from every ParticleSystem on blood and its
	/// children.
	/// </summary>
	public void DoBlood(Color flitsColor)
	{
		flitser.SetColor(flitsColor);
		foreach(ParticleSystem ps in blood.GetComponentsInChildren<ParticleSystem>())
		{
			ps.Emit(10);
		}
	}
	
	/// <summary>
	/// Builds the word from letter prefixes under a new shoutout object placed at the tunnel
	/// shoutout transform.
	/// </summary>
	void SpawnText(string text)
	{
		Vector3 pos = tunnelParentShoutouts.position;
		Quaternion rot = tunnelParentShoutouts.rotation;
		GameObject spawnedText = Instantiate(shoutoutPrefab, pos, rot) as GameObject;
		
		// totalSize adds up the width of each letter as a negative number, and each letter is
		// placed at the new total. The word therefore runs along the parent's local -x axis.
		float totalSize = 0f;
		for (int i = 0; i < text.Length; i+=1) {
			// A lowercase letter gives an index from 0 for 'a'; a space gives a negative value and
			// adds a 5 unit gap.
			int textIndex = text[i]-'a';
			
			if (textIndex >= 0) {
				GameObject letter = Instantiate(letters[textIndex]) as GameObject;
				// The width is read from the world bounds of the letter's first child renderer.
				totalSize -= letter.transform.GetChild(0).renderer.bounds.size.x;
				letter.transform.parent = spawnedText.transform;
				letter.transform.localPosition = new Vector3(totalSize, 0f, 0f);
				letter.transform.localScale = Vector3.one;
				letter.transform.localRotation = Quaternion.identity;
			} else {
				totalSize -= 5f;
			}
		}
		
		// Move text to center
		spawnedText.transform.position += totalSize*.5f*spawnedText.transform.right*.05f;
	}
}
