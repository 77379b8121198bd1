using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Sim;

public class DemoTests {
	/// <summary>
	/// Checkpoints are music times in multiples of B: GANG is an eighth of it and CREDITS eighteen
	/// of it, about 60.85 seconds.
	/// </summary>
	const float B = 3.38028f, GANG = B / 8, CREDITS = B * 18;

	static GameObject Find(string name) { return GameObject.Find(name); }

	static string Spelled(GameObject shoutout) {
		string s = "";
		// Each child's name is one piece of the shout-out, so joining them with "(Clone)" removed
		// reads back the word the test compares.
		for(int i = 0; i < shoutout.transform.childCount; i++) { s += shoutout.transform.GetChild(i).gameObject.name.Replace("(Clone)", ""); }
		return s;
	}

	/// <summary>Seeks the music to the credits, as the skip key does, and runs a frame.</summary>
	static void ToCredits(Demoscene demo) {
		demo.audio.time = CREDITS;
		Engine.Step();
	}

	[Fact]
	public void Timeline_PlaysLogoCutsBloodShoutoutsAndTheSwitchToTheCredits() {
		Demoscene demo = Scenes.Demo();
		Transform cam = demo.cam.transform;
		RunTo(0.6f);
		Assert.Equal(0, demo.flitser.renderer.material.color.a);
		RunTo(B + GANG * 3.5f);
		Assert.Equal(-6f, demo.LogoPlane.transform.position.x, 3);
		// At B * 3.2, about 10.8 s, the party effect runs at alpha 0.6, the camera shakes by 0.8
		// and no CamPos marker is drawn.
		RunTo(B * 3.2f);
		Assert.True(cam.GetComponent<PartyTime>().enabled);
		Assert.Equal(0.6f, cam.GetComponent<PartyTime>().alpha);
		Assert.Equal(0.8f, demo.cam.cameraShake);
		Assert.All(Enumerable.Range(1, 11), k => Assert.False(Find("CamPos" + k).renderer.enabled));
		
		HashSet<int> cuts = new HashSet<int>();
		List<string> flashes = new List<string>();
		// Until just before B * 10 each frame notes which CamPos markers the camera sits on,
		// within 1e-3, and the flash colour only when it differs from the last noted one, so a
		// colour held over many frames counts once.
		while(Engine.realTime < B * 10 - 0.1f) {
			Engine.Step();
			for(int k = 1; k <= 11; k++) {
				if((Find("CamPos" + k).transform.position - cam.position).magnitude < 1e-3f) { cuts.Add(k); }
			}
			Color c = demo.flitser.renderer.material.color;
			string rgb = c.r + "," + c.g + "," + c.b;
			if(flashes.Count == 0 || flashes[flashes.Count - 1] != rgb) { flashes.Add(rgb); }
		}
		// Every marker from 1 to 11 must have been a camera position at some frame; sorting the
		// set makes the order of visits irrelevant.
		Assert.Equal(Enumerable.Range(1, 11), cuts.OrderBy(k => k));
		Near(cam.position, demo.flitser.transform.position);
		Assert.Equal(new[] { "1,1,1", "1,0,0", "1,0,1", "0,0,1", "0,1,1", "0,1,0", "1,1,0", "1,0.5,0", "1,0,0" }, flashes);
		Assert.All(demo.blood.GetComponentsInChildren<ParticleSystem>(), p => Assert.Equal(80, p.particleCount));
		Assert.False(demo.johnnyBieber.activeSelf);
		Assert.True(demo.johnVLEES.activeSelf);
		Assert.NotEqual(0f, demo.johnVLEES.transform.GetChild(1).localPosition.magnitude);
		
		// Just past B * 10 the flash is off, the camera hangs under the tunnel's camera parent and
		// the tunnel replaces the stripes.
		RunTo(B * 10 + 0.1f);
		Assert.False(demo.flitser.gameObject.activeSelf);
		Assert.Same(demo.tunnelParentCamera, cam.parent);
		Assert.True(demo.tunnelAids.activeSelf);
		Assert.False(demo.streepkes.activeSelf);
		
		RunTo(CREDITS - 0.2f);
		List<GameObject> shoutouts = Named("shoutout(Clone)");
		// Just before the credits 62 shout-out clones exist; the first three and the last are
		// checked by the words their children spell.
		Assert.Equal(62, shoutouts.Count);
		Assert.Equal(new[] { "fairlight", "fairlight", "farbrausch" }, shoutouts.Take(3).Select(Spelled));
		Assert.Equal("adriaan", Spelled(shoutouts[61]));
		Assert.Same(demo.cam.camera, Camera.main);
		
		// The demo camera is main until CREDITS, and the credits camera takes over right after it.
		RunTo(CREDITS + 0.2f);
		Assert.Same(demo.creditsCamera.camera, Camera.main);
		Assert.True(demo.creditsParent.activeSelf);
		Assert.False(demo.hamers.activeSelf);
	}

	[Fact]
	public void Credits_GlideFollowTheRailFadeAndQuitWhenTheLastSoundEnds() {
		Demoscene demo = Scenes.Demo();
		Transform cam = demo.creditsCamera.transform;
		ToCredits(demo);
		// Three seconds into the credits the camera is expected 3/7 of the way between its first
		// two points, as a linear glide of seven seconds would place it.
		RunTo(Engine.realTime + 3);
		start credits = cam.GetComponent<start>();
		Near(Vector3.Lerp(credits._points[0].position, credits._points[1].position, 3 / 7f), cam.position, 0.1f);
		Assert.Equal("Art: Mira Hollant", Find("creditsText").GetComponent<TextMesh>().text.Split('\n')[0]);
		
		// At 6.5 s in, the look, rail and camera animation all run, the explosion plays at double
		// speed and the camera sits on its rail's start.
		RunTo(Engine.realTime + 3.5f);
		Assert.True(cam.GetComponent<LookAtObject>().enabled);
		Assert.True(cam.GetComponent<FollowCurve>().enabled);
		Assert.True(cam.animation["CredCam"].enabled);
		Assert.Equal(2, Find("attractor").animation["explosion"].speed);
		Near(cam.GetComponent<FollowCurve>().rail.worldSpline.PointAt(0), cam.position, 0.1f);
		Assert.True(Find("explodingLogo").GetComponent<ExplodePieces>().enabled);
		
		// At 26.7 s in, the end logo's spread is negative with red near 1, the fade-out is
		// part-way and the fog height is below 0.
		RunTo(Engine.realTime + 20.2f);
		Material logo = credits._endLogo.renderer.material;
		Assert.True(logo.GetVector("_Spread").x < 0);
		Assert.Equal(1, logo.GetColor("_Color").r, 1);
		Assert.InRange(credits.fadeout.renderer.material.GetColor("_Color").a, 0.05f, 1);
		Assert.True(cam.GetComponent<GlobalFog>().height < 0);
		Assert.NotEqual(0f, Find("explodingLogo").transform.GetChild(1).localPosition.magnitude);
		
		RunTo(Engine.realTime + 1.3f);
		Assert.Null(Find("causticRays"));
		Assert.Equal(0, credits._endLogo.localScale.z);
		AudioSource sound2 = Find("Sound2").audio;
		Assert.True(sound2.isPlaying);
		Assert.InRange(sound2.time, 18, 18.5f);
		// The test takes Sound2 to last 20 s: with its time at, say, 18.2, the end lies 1.8 s
		// after the current realTime.
		float soundEnds = Engine.realTime + 20 - sound2.time;
		
		// RunTo returning false means the application quit, and it must do so within 0.05 s after
		// that end.
		Assert.False(RunTo(200));
		Assert.InRange(Engine.realTime, soundEnds, soundEnds + 0.05f);
	}

	[Fact]
	public void Fishes_RideTheirRailAndLoop() {
		Demoscene demo = Scenes.Demo();
		Transform fish = demo.Fishes.transform.GetChild(0);
		// At 1.2 s the first fish lies within 0.2 of one of 400 points baked from the rail's world
		// spline.
		RunTo(1.2f);
		Vector3[] rail = Find("FishRail").GetComponent<InteractiveSpline>().worldSpline.bakedPoints(400);
		Vector3 first = fish.position;
		Assert.True(rail.Min(p => (p - first).magnitude) < 0.2f);
		RunTo(1.7f);
		Assert.True((fish.position - first).magnitude > 1);
		Assert.True(rail.Min(p => (p - fish.position).magnitude) < 0.2f);
		Assert.True((demo.Fishes.transform.GetChild(1).position - fish.position).magnitude > 0.1f);
		// Two seconds after the first check the fish is back within 0.2 of where it was.
		RunTo(3.2f);
		Near(first, fish.position, 0.2f);
	}

	[Fact]
	public void Keys_RightArrowSkipsABlockAndEscapeQuits() {
		Demoscene demo = Scenes.Demo();
		Input.Hold(KeyCode.RightArrow, 1, 1);
		Input.Hold(KeyCode.Escape, 2, 2);
		RunTo(1.5f);
		// One press must put currentTime exactly B ahead of real time: at 1.5 s it reads 1.5 + B,
		// about 4.88.
		Assert.Equal(1.5f + B, demo.currentTime, 2);
		Assert.False(RunTo(10));
		Assert.Equal(2, Engine.realTime, 2);
	}

	[Fact]
	public void CheckTrigger_FiresOnceWhenTheTimeIsReached() {
		Demoscene demo = Scenes.Demo();
		demo.currentTime = 5;
		// With currentTime 5 a trigger at 6 is not due, and one at 4 fires on its first check
		// only.
		Assert.False(demo.CheckTrigger(6));
		Assert.True(demo.CheckTrigger(4));
		Assert.False(demo.CheckTrigger(4));
		demo.currentTime = 6;
		// At currentTime 6 exactly the trigger at 6 fires, while 4, already fired, stays silent.
		Assert.True(demo.CheckTrigger(6));
		Assert.False(demo.CheckTrigger(4));
	}

	[Fact]
	public void DemoCamera_MovesAndLooksByItsModes() {
		Demoscene demo = Scenes.Demo();
		DemoCamera cam = demo.cam;
		Transform target = demo.johnnyBieber.transform;
		cam.Reset();
		cam.target = target;
		cam.lookMode = CameraLookMode.LookAtTarget;
		cam.moveVelocity = V(0, 50, 0);
		cam.SnapToTarget();
		Near(V(0, 1, -50), cam.transform.position);
		Near(V(0, 0, 1), cam.transform.forward);
		
		cam.transform.position = V(20, 0, 0);
		cam.moveMode = CameraMoveMode.MoveLocal;
		cam.moveVelocity = V(0, 0, 50);
		// From (20, 0, 0) the camera still looks at the target and so faces -x; moving along that
		// local forward must leave it one unit closer, at (19, 0, 0).
		cam.SnapToTarget();
		Near(V(-1, 0, 0), cam.transform.forward);
		Near(V(19, 0, 0), cam.transform.position);
		
		target.position = V(1, 2, 3);
		target.rotation = Quaternion.Euler(0, 90, 0);
		cam.moveMode = CameraMoveMode.OffsetFromTargetInObjectSpace;
		cam.lookMode = CameraLookMode.SameAsTarget;
		cam.moveVelocity = Vector3.zero;
		cam.targetOffset = V(0, 0, -5);
		// The offset (0, 0, -5) is taken in the target's space: turned 90 degrees about y it
		// becomes (-5, 0, 0), and added to (1, 2, 3) it gives (-4, 2, 3); copying the target's
		// rotation makes the camera face +x.
		cam.SnapToTarget();
		Near(V(-4, 2, 3), cam.transform.position);
		Near(V(1, 0, 0), cam.transform.forward);
		
		cam.moveMode = CameraMoveMode.OffsetFromTargetInCameraSpace;
		cam.targetOffset = V(0, 1, 0);
		cam.lookMode = CameraLookMode.RotateWorld;
		cam.rotationVelociy = V(0, 90, 0);
		// A world turn of 90 degrees about y takes the forward from +x to -z, and the camera-space
		// offset (0, 1, 0) points straight up, giving (1, 3, 3).
		cam.SnapToTarget();
		Near(V(0, 0, -1), cam.transform.forward);
		Near(V(1, 3, 3), cam.transform.position);
		
		cam.lookMode = CameraLookMode.RotateLocal;
		cam.rotationVelociy = V(90, 0, 0);
		// A local pitch of 90 degrees tips that forward from -z to straight down.
		cam.SnapToTarget();
		Near(V(0, -1, 0), cam.transform.forward);
		
		cam.Shake(1, 0.5f);
		cam.SnapToTarget();
		Assert.Equal(0.5f, cam.cameraShake);
	}

	[Fact]
	public void ExplodePieces_FliesOutAndBackWithTheClockAndFasterInTheBoostRegion() {
		Demoscene demo = Scenes.Demo();
		Engine.Step();
		demo.johnVLEES.SetActive(true);
		ExplodePieces pieces = demo.johnVLEES.GetComponent<ExplodePieces>();
		// With timeOffset -10 the local time is the clock minus 10, so clock 14 gives 4 and clock
		// 9 gives -1.
		pieces.timeOffset = -10;
		Transform[] shards = Enumerable.Range(0, 3).Select(i => demo.johnVLEES.transform.GetChild(i)).ToArray();
		Vector3[] bases = shards.Select(s => s.localPosition).ToArray();
		// Seeks the music one 60th of a second before the wanted clock and runs a frame, then
		// returns how far the shard has moved from its rest position.
		System.Func<int, float, Vector3> flight = (i, clock) => {
			demo.audio.time = clock - 1 / 60f;
			Engine.Step();
			return shards[i].localPosition - bases[i];
		};
		// The offset without gravity is direction times the square root of the local time.
		Vector3[] dir = Enumerable.Range(0, 3).Select(i => (flight(i, 14) - Physics.gravity * 4) / 2).ToArray();
		// dir is solved from clock 14 as (offset - 4 * gravity) / 2, the square root of 4 being 2;
		// clock 18 then needs local time 8, and at local time -1 the shard rests.
		Near(dir[0] * Mathf.Sqrt(8) + Physics.gravity * 8, flight(0, 18));
		Near(Vector3.zero, flight(0, 9));
		
		GameObject boost = new GameObject("boost");
		boost.transform.localScale = V(2, 2, 2);
		// A boost of scale 2 at the origin stretches local time at clock 14 from 4 to 6 for the
		// second shard and 5.5 for the third.
		pieces.timeBoost = boost.transform;
		Near(dir[1] * Mathf.Sqrt(6) + Physics.gravity * 6, flight(1, 14));
		Near(dir[2] * Mathf.Sqrt(5.5f) + Physics.gravity * 5.5f, flight(2, 14));
		
		GameObject end = new GameObject("boostEnd");
		end.transform.position = V(10, 0, 0);
		end.transform.localScale = V(4, 4, 4);
		// An end point at (10, 0, 0) of scale 4 shifts the boost between shards: the third now
		// gets 6 and the first 5.5.
		pieces.timeBoostEndPoint = end.transform;
		Near(dir[2] * Mathf.Sqrt(6) + Physics.gravity * 6, flight(2, 14));
		Near(dir[0] * Mathf.Sqrt(5.5f) + Physics.gravity * 5.5f, flight(0, 14));
	}

	[Fact]
	public void FollowCurveAndLookAtObject_TakeTheCameraWhereTimeAndIdSay() {
		Demoscene demo = Scenes.Demo();
		ToCredits(demo);
		RunTo(Engine.realTime + 6.2f);
		Transform cam = demo.creditsCamera.transform;
		FollowCurve follow = cam.GetComponent<FollowCurve>();
		LookAtObject look = cam.GetComponent<LookAtObject>();
		look.id = 1;
		Near(follow.rail.worldSpline.PointAt(0), cam.position, 0.01f);
		// Past the rail's end the node index is clamped to the last node.
		follow.time = 100;
		Vector3 from = cam.position, railEnd = follow.rail.worldSpline.PointAt(3);
		Engine.Step();
		// One frame after time passes the rail's end the camera covers a fifth of the gap to the
		// end node, e.g. 2 of 10 units; two seconds later it has arrived.
		Near(Vector3.Lerp(from, railEnd, 0.2f), cam.position, 0.01f);
		RunTo(Engine.realTime + 2);
		Near(railEnd, cam.position, 0.01f);
		// At full tangency the rail's direction wins over the look.
		Near(V(1, 0, 0), cam.forward, 0.05f);
		
		follow.tangency = 0;
		RunTo(Engine.realTime + 2);
		// With tangency 0 the look alone sets the direction, facing objects[1] exactly.
		Near((look.objects[1].position - cam.position).normalized, cam.forward, 0.01f);
		look.id = 0.5f;
		RunTo(Engine.realTime + 2);
		Vector3 toText = (look.objects[0].position - cam.position).normalized;
		Vector3 toAttractor = (look.objects[1].position - cam.position).normalized;
		// An id of 0.5 blends halfway, by spherical interpolation, between facing objects[0] and
		// objects[1].
		Near(Quaternion.Slerp(Quaternion.LookRotation(toText), Quaternion.LookRotation(toAttractor), 0.5f) * Vector3.forward, cam.forward, 0.01f);
	}

	[Fact]
	public void CausticRays_ColourEachRayOnceAndTurnItByTheCamera() {
		Demoscene demo = Scenes.Demo();
		ToCredits(demo);
		Engine.Step();
		Engine.Step();
		Transform rays = Find("causticRays").transform;
		Transform cam = Camera.main.transform;
		for(int i = 0; i < rays.childCount; i++) {
			Transform ray = rays.GetChild(i);
			Color[] colors = ray.GetComponent<MeshFilter>().mesh.colors;
			Assert.Equal(4, colors.Length);
			Assert.All(colors, c => Assert.Equal(colors[0], c));
			// Each ray's quad has four equal vertex colours with every channel at most 254/255,
			// and one BillBoard keeps it facing the camera.
			Assert.All(new[] { colors[0].r, colors[0].g, colors[0].b, colors[0].a }, v => Assert.InRange(v, 0, 254 / 255f));
			Assert.Single(ray.GetComponentsInChildren<BillBoard>());
			Near((cam.position - ray.position).normalized, ray.forward);
		}
		Assert.NotEqual(rays.GetChild(0).GetComponent<MeshFilter>().mesh.colors[0], rays.GetChild(1).GetComponent<MeshFilter>().mesh.colors[0]);
	}

	[Fact]
	public void Animeaals_StackTheRingsOnlyOnceSwitchedOn() {
		Demoscene demo = Scenes.Demo();
		GameObject rings = Find("rings");
		// The rings sit under the inactive credits parent and Find sees only active objects, so
		// they appear only after it is switched on.
		Assert.Null(rings);
		demo.creditsParent.SetActive(true);
		rings = Find("rings");
		RunTo(0.5f);
		Assert.All(rings.GetComponentsInChildren<Renderer>(), r => Near(Vector3.zero, r.transform.localPosition));
		rings.GetComponent<animeaals>().on = true;
		Engine.Step();
		// The clock starts at minus the ring count, so ring i sits at (i - 4) * 1.5 - 1.5.
		Assert.Equal(-7.5f, rings.transform.GetChild(0).localPosition.y, 1);
		RunTo(4);
		float[] ys = Enumerable.Range(0, 4).Select(i => rings.transform.GetChild(i).localPosition.y).ToArray();
		// Each height lies in [-1.5, 4.5], and the slots floor((y + 1.5) / 1.5 + 0.5) mod 4 must
		// all differ, e.g. y 3 gives 3.5, slot 3.
		Assert.All(ys, y => Assert.InRange(y, -1.5f, 4.5f));
		Assert.Equal(4, ys.Select(y => Mathf.FloorToInt((y + 1.5f) / 1.5f + 0.5f) % 4).Distinct().Count());
		Assert.All(Enumerable.Range(0, 4).Select(i => rings.transform.GetChild(i).localScale), s => {
			Assert.InRange(s.x, 1, 1.4f);
			Assert.Equal(s.x, s.z);
		});
	}

	[Fact]
	public void Hamer_RestartsItsSwingOnEveryBeat() {
		Demoscene demo = Scenes.Demo();
		AnimationState swing = demo.hamers.transform.GetChild(0).animation["hamer"];
		int restarts = 0;
		float last = 0;
		while(Engine.realTime < 3) {
			Engine.Step();
			// The swing runs only once the music passes GANG and never gets further than GANG plus
			// 0.02 s into its clip.
			Assert.Equal(demo.audio.time >= GANG, swing.enabled);
			Assert.True(swing.time <= GANG + 0.02f);
			if(swing.time < last) { restarts++; }
			last = swing.time;
		}
		// The first start at GANG is no drop, so restarts is one less: music 2.9 over GANG 0.4225
		// is 6.86, floor 6, so 5 restarts.
		Assert.Equal(Mathf.FloorToInt(demo.audio.time / GANG), restarts + 1);
	}

	[Fact]
	public void Credits_SetsItsTextAndScrollsUp() {
		Demoscene demo = Scenes.Demo();
		ToCredits(demo);
		Engine.Step();
		Transform text = Find("creditsText").transform;
		Assert.Contains("Code: Tobbe", text.GetComponent<TextMesh>().text);
		float y = text.position.y;
		RunTo(Engine.realTime + 1);
		// After one second the credits text has risen 150 units.
		Assert.Equal(y + 150, text.position.y, 2);
	}
}
