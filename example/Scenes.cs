// Builds the two scenes of shared/scenes.md in code, in the stand-in's empty scene: objects,
// components, references and blank placeholders for the art.
using UnityEngine;

public static class Scenes {
	const float BLOCKTIME = 3.38028f;
	
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name);
		if(parent != null) { go.transform.parent = parent; }
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}
	
	static GameObject Shown(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = Make(name, parent, x, y, z);
		go.AddComponent<Renderer>();
		return go;
	}
	
	static void Music(GameObject go, float length, bool playing) {
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = new AudioClip(go.name, length);
		if(playing) { source.Play(); }
	}
	
	/// <summary>An object with an Animation whose default clip is "Take 001".</summary>
	static GameObject Animated(string name) {
		GameObject go = Make(name);
		go.AddComponent<Animation>()["Take 001"].speed = 1;
		return go;
	}
	
	/// <summary>A rail with a pair of handles two units to either side of each point; as CubicSpline
	/// reads the pairs, its two ends lie on the outer handles.</summary>
	static InteractiveSpline Rail(string name, Transform parent, params Vector3[] nodes) {
		InteractiveSpline rail = Make(name, parent).AddComponent<InteractiveSpline>();
		rail.localCoords = new Vector3[nodes.Length * 2];
		for(int i = 0; i < nodes.Length; i++) {
			rail.localCoords[i * 2] = nodes[i] - new Vector3(2, 0, 0);
			rail.localCoords[i * 2 + 1] = nodes[i] + new Vector3(2, 0, 0);
		}
		return rail;
	}
	
	public static Demoscene Demo() {
		Engine.Reset();
		GameObject demoObject = Make("_DEMO");
		Music(demoObject, 100, true);
		Demoscene demo = demoObject.AddComponent<Demoscene>();
		
		GameObject camObject = Make("Main Camera", null, 0, 0, -50);
		camObject.tag = "MainCamera";
		camObject.AddComponent<Camera>();
		demo.cam = camObject.AddComponent<DemoCamera>();
		camObject.AddComponent<GlowEffect>();
		camObject.AddComponent<Bloom>();
		camObject.AddComponent<PartyTime>().enabled = false;
		
		demo.LogoPlane = Shown("LogoPlane");
		demo.johnnyBieber = Shown("johnnyBieber");
		demo.streepkes = Shown("streepkes");
		demo.tunnelAids = Shown("tunnelAids");
		demo.johnVLEES = Make("johnVLEES");
		demo.johnVLEES.AddComponent<ExplodePieces>();
		for(int i = 0; i < 3; i++) { Shown("shard", demo.johnVLEES.transform, i - 1, 0, 0); }
		
		GameObject flitser = Shown("Flitser");
		demo.flitser = flitser.AddComponent<Flitser>();
		flitser.AddComponent<pointconstraint>().target = camObject.transform;
		
		demo.hamers = Animated("hamers");
		for(int i = 0; i < 2; i++) {
			GameObject hamer = Shown("hamer", demo.hamers.transform, i * 4 - 2, 0, 0);
			hamer.AddComponent<Animation>();
			hamer.AddComponent<Hamer>();
		}
		demo.blood = Make("blood");
		for(int i = 0; i < 2; i++) { Make("bloodParticles", demo.blood.transform).AddComponent<ParticleSystem>(); }
		
		demo.tunnelParentCamera = Make("tunnelParentCamera", Animated("tunnelCamera").transform).transform;
		demo.tunnelParentShoutouts = Make("tunnelParentShoutouts", Animated("tunnelShoutouts").transform).transform;
		demo.tunnelParentOutline = Make("tunnelParentOutline", Animated("tunnelOutline").transform).transform;
		
		for(int i = 1; i <= 11; i++) {
			GameObject camPos = Shown("CamPos" + i, null, 30 * (float)System.Math.Sin(i), 5, 30 * (float)System.Math.Cos(i));
			camPos.AddComponent<Nullnode>();
			camPos.transform.LookAt(demo.johnnyBieber.transform);
		}
		
		InteractiveSpline fishRail = Rail("FishRail", null, new Vector3(-10, 0, 0), new Vector3(0, 5, 0), new Vector3(10, 0, 0));
		demo.Fishes = Make("Fishes");
		demo.Fishes.AddComponent<fishflagcurve>().rail = fishRail;
		for(int i = 0; i < 5; i++) { Shown("fish", demo.Fishes.transform); }
		
		demo.creditsCamera = Make("creditsCamera");
		demo.creditsCamera.tag = "MainCamera";
		demo.creditsCamera.AddComponent<Camera>();
		start credits = demo.creditsCamera.AddComponent<start>();
		LookAtObject look = demo.creditsCamera.AddComponent<LookAtObject>();
		look.enabled = false;
		FollowCurve follow = demo.creditsCamera.AddComponent<FollowCurve>();
		follow.enabled = false;
		demo.creditsCamera.AddComponent<Animation>();
		demo.creditsCamera.AddComponent<GlobalFog>();
		
		demo.creditsParent = Make("creditsParent");
		Transform parent = demo.creditsParent.transform;
		GameObject text = Make("creditsText", parent, 0, -20, 0);
		text.AddComponent<TextMesh>();
		text.AddComponent<Credits>();
		GameObject rays = Make("causticRays", parent);
		rays.AddComponent<CausticRays>();
		for(int i = 0; i < 3; i++) { Shown("ray", rays.transform, i * 3 - 3, 0, 5).AddComponent<MeshFilter>().mesh = new Mesh { colors = new Color[4] }; }
		GameObject rings = Make("rings", parent);
		rings.AddComponent<animeaals>();
		for(int i = 0; i < 4; i++) { Shown("ring", rings.transform); }
		GameObject attractor = Make("attractor", parent);
		attractor.AddComponent<Animation>();
		GameObject logo = Make("explodingLogo", parent);
		ExplodePieces pieces = logo.AddComponent<ExplodePieces>();
		pieces.enabled = false;
		pieces.timeBoost = attractor.transform;
		pieces.timeOffset = -BLOCKTIME * 18 - 8;
		for(int i = 0; i < 3; i++) { Shown("piece", logo.transform, i - 1, 0, 0); }
		Music(Make("Sound2", parent), 20, false);
		credits._endLogo = Shown("endLogo", parent, 0, 0, 10).transform;
		credits.fadeout = Shown("fadeout", parent, 0, 0, 20);
		credits._points = new Transform[] { Make("CredPoint1", parent, 0, 10, -60).transform, Make("CredPoint2", parent, 0, 5, -30).transform };
		follow.rail = Rail("CredRail", parent, new Vector3(-15, 5, -30), new Vector3(-5, 0, -20), new Vector3(5, 0, -20), new Vector3(15, 5, -30));
		look.objects = new Transform[] { text.transform, attractor.transform };
		demo.creditsParent.SetActive(false);
		
		demo.letters = new GameObject[26];
		for(int i = 0; i < 26; i++) {
			GameObject letter = Make(((char)('a' + i)).ToString());
			Shown("glyph", letter.transform);
			demo.letters[i] = Engine.Prefab(letter);
		}
		demo.shoutoutPrefab = Engine.Prefab(Make("shoutout"));
		demo.logoPrefab = Engine.Prefab(Make("logo"));
		return demo;
	}
	
	static GUIText Text(string name, string text) {
		GUIText guiText = Make(name).AddComponent<GUIText>();
		guiText.text = text;
		return guiText;
	}
	
	public static Player Game() {
		Engine.Reset();
		Music(Make("_MAINOBJECT"), 124, true);
		GameObject camObject = Make("Main Camera", null, 0, 30, 0);
		camObject.tag = "MainCamera";
		camObject.transform.rotation = Quaternion.Euler(90, 0, 0);
		camObject.AddComponent<Camera>();
		camObject.AddComponent<GameCamera>();
		camObject.AddComponent<GlowEffect>();
		
		GameObject playerObject = Make("Player");
		Player player = playerObject.AddComponent<Player>();
		Music(playerObject, 124, true);
		Shown("Model", playerObject.transform).AddComponent<Rotator2>();
		player.laserTip = Make("LaserTip", playerObject.transform, 0, -1, 0).transform;
		player.Laser = Shown("Laser", null, 0, -250, 0);
		player.Laser.transform.localScale = new Vector3(0.5f, 500, 0.5f);
		player.Laser.renderer.enabled = false;
		player.Laser.AddComponent<Collider>().enabled = false;
		GameObject particles = Make("LaserParticles");
		player.laserParticles = particles.AddComponent<ParticleSystem>();
		particles.AddComponent<ParentMeToSomething>().parentTransform = player.laserTip;
		player.scoreText = Text("Score", "");
		player.highscoreText = Text("Highscore", "");
		player.GG1 = Text("GG1", "GG");
		player.GG2 = Text("GG2", "Space: play again");
		
		GameObject lights = Make("Lights");
		for(int i = 1; i <= 3; i++) {
			GameObject light = Make("Light" + i, lights.transform);
			light.AddComponent<TimedLight>().toggleOffBeat = i;
			light.AddComponent<Light>();
		}
		Shown("Background").AddComponent<Rotator>();
		
		GameObject explosion = Make("Explosion");
		explosion.AddComponent<ParticleSystem>();
		explosion.AddComponent<DestroyAfter>();
		GameObject plane = Shown("PooPlane");
		plane.tag = "Enemy";
		plane.transform.localScale = new Vector3(4, 1, 4);
		plane.AddComponent<Collider>();
		plane.AddComponent<PooPlane>().explosie = Engine.Prefab(explosion);
		player.PooPlane = Engine.Prefab(plane);
		return player;
	}
}
