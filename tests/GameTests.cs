/*
 * Builds the game scene with Scenes.Game, schedules keys with Input.Hold and runs frames with
 * Sim.RunTo to check the player's movement, the laser, the camera's panic effects, enemy planes,
 * scoring, quitting and a few small behaviours. Planes are placed by cloning the player's PooPlane
 * prefab at chosen points, and objects are looked for only among active ones, through
 * Engine.ActiveObjects, GameObject.Find and tags.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Sim;

public class GameTests {
	static GameObject Spawn(Player player, float x, float y) {
		return (GameObject)Object.Instantiate(player.PooPlane, V(x, y, 0), Quaternion.identity);
	}

	/// <summary>The game with a beam wide enough that a plane's jitter can't shake it off.</summary>
	static Player WideBeamGame() {
		Player player = Scenes.Game();
		player.Laser.transform.localScale = V(20, 500, 20);
		return player;
	}

	[Fact]
	public void Arrows_MoveAndTiltThePlayerAndTheParticlesFollowTheTip() {
		Player player = Scenes.Game();
		Input.Hold(KeyCode.LeftArrow, 0.5f, 1);
		RunTo(1);
		Assert.True(player.vel.x < -150);
		Assert.True(player.transform.position.x < -50);
		// The tilt follows the velocity: pitch is minus half of vel.z and yaw is vel.x in degrees.
		Near(Quaternion.Euler(-player.vel.z * 0.5f, player.vel.x, 0) * Vector3.forward, player.transform.forward);
		Near(player.laserTip.position, Object.FindObjectsOfType(typeof(ParentMeToSomething)).Cast<Component>().Single().transform.position);
		float x = player.transform.position.x;
		RunTo(3);
		// Two seconds after release the velocity has died below 0.1, and the player has coasted
		// less than 50 units further left.
		Assert.True(player.vel.magnitude < 0.1f);
		Assert.InRange(player.transform.position.x, x - 50, x);
		Input.Hold(KeyCode.UpArrow, 3.5f, 4);
		RunTo(4);
		Assert.True(player.vel.z > 150);
	}

	[Fact]
	public void Space_FiresTheLaserUntilReleased() {
		Player player = Scenes.Game();
		Input.Hold(KeyCode.Space, 1, 2);
		RunTo(1.9f);
		Assert.True(player.Laser.renderer.enabled && player.Laser.collider.enabled && player.laserParticles.enableEmission);
		Assert.True(Camera.main.GetComponent<GameCamera>().paniek);
		Assert.Equal(0.15f, player.audio.volume, 3);
		// The beam's centre hangs 249 units below the laser tip.
		Near(player.laserTip.position + V(0, -249, 0), player.Laser.transform.position);
		RunTo(2.5f);
		Assert.False(player.Laser.renderer.enabled || player.Laser.collider.enabled || player.laserParticles.enableEmission);
		Assert.False(Camera.main.GetComponent<GameCamera>().paniek);
		Assert.Equal(0, player.audio.volume, 3);
	}

	[Fact]
	public void GameCamera_ShakesAndPulsesTheGlowOnlyInPanic() {
		Scenes.Game();
		Transform cam = Camera.main.transform;
		GlowEffect glow = cam.GetComponent<GlowEffect>();
		RunTo(0.5f);
		Assert.Equal(Color.white * 0.1f, glow.glowTint);
		Assert.Equal(1, glow.glowIntensity);
		Near(V(0, -1, 0), cam.forward);
		Input.Hold(KeyCode.Space, 1, 3);
		List<float> intensities = new List<float>();
		float shake = 0;
		while(Engine.realTime < 3) {
			Engine.Step();
			intensities.Add(glow.glowIntensity);
			shake = Mathf.Max(shake, (cam.forward - V(0, -1, 0)).magnitude);
		}
		Assert.Equal(Color.white * 0.5f, glow.glowTint);
		Assert.All(intensities, i => Assert.InRange(i, 0, 2));
		// In panic the glow intensity must swing by more than 0.5 while staying within [0, 2].
		Assert.True(intensities.Max() - intensities.Min() > 0.5f);
		Assert.True(shake > 0.001f);
		RunTo(3.5f);
		Assert.Equal(Color.white * 0.1f, glow.glowTint);
		Near(V(0, -1, 0), cam.forward, 1e-5f);
	}

	[Fact]
	public void PooPlane_HeldInTheLaserIsTintedAndExplodesForAPoint() {
		Player player = WideBeamGame();
		Input.Hold(KeyCode.Space, 0.5f, 3);
		RunTo(0.5f);
		GameObject plane = Spawn(player, 0, -480);
		RunTo(1);
		// A plane inside the beam is partly tinted, with green between 0.1 and 0.9, and jitters
		// off x 0.
		Assert.InRange(plane.renderer.material.GetColor("_TintColor").g, 0.1f, 0.9f);
		Assert.NotEqual(0, plane.transform.position.x);
		RunTo(2);
		Assert.DoesNotContain(plane, Engine.ActiveObjects());
		Assert.Single(Named("Explosion(Clone)"));
		Assert.Equal("Score: 1", player.scoreText.text);
		Assert.Equal("Highscore: 1", player.highscoreText.text);
	}

	[Fact]
	public void PooPlane_GettingPastEndsTheGameUntilSpaceRestartsItWithTheHighscoreKept() {
		Player player = WideBeamGame();
		Input.Hold(KeyCode.Space, 0.5f, 2.5f);
		RunTo(0.5f);
		Spawn(player, 0, -480);
		RunTo(3);
		Spawn(player, 0, -100);
		Spawn(player, 5, -300);
		RunTo(3.7f);
		// With the beam released at 2.5 s, both later planes get past, the game-over texts show
		// and no enemy is left.
		Assert.True(player.GG1.enabled && player.GG2.enabled);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
		Assert.Equal(3, Named("Explosion(Clone)").Count);
		// Spawning would be likely by now if it went on.
		RunTo(30);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
		Assert.Equal("Score: 1", player.scoreText.text);
		// A single tap of Space restarts the game, resetting the score and keeping the highscore.
		Input.Hold(KeyCode.Space, 30.5f, 30.5f);
		RunTo(31);
		Assert.False(player.GG1.enabled || player.GG2.enabled);
		Assert.Equal("Score: 0", player.scoreText.text);
		Assert.Equal("Highscore: 1", player.highscoreText.text);
	}

	[Fact]
	public void Escape_Quits() {
		Scenes.Game();
		Input.Hold(KeyCode.Escape, 1, 1);
		Assert.False(RunTo(5));
		Assert.Equal(1, Engine.realTime, 2);
	}

	[Fact]
	public void TimedLight_TurnsOffTheLightWhoseBeatItIs() {
		Scenes.Game();
		AudioSource music = GameObject.Find("_MAINOBJECT").audio;
		Light[] lights = GameObject.Find("Lights").GetComponentsInChildren<Light>();
		while(Engine.realTime < 2) {
			Engine.Step();
			// Worked through: at music time 1.0, 1.0 / (7.741935 / 16) is 2.07, floor 2, mod 3
			// gives 2, so only the third light is off.
			int off = Mathf.FloorToInt(music.time / (7.741935f / 16)) % 3;
			for(int i = 0; i < 3; i++) { Assert.Equal(i != off, lights[i].enabled); }
		}
	}

	[Fact]
	public void DestroyAfter_RemovesTheExplosionAfterFiveSeconds() {
		Player player = Scenes.Game();
		RunTo(1);
		GameObject explosion = (GameObject)Object.Instantiate(player.PooPlane.GetComponent<PooPlane>().explosie, Vector3.zero, Quaternion.identity);
		RunTo(6);
		Assert.Contains(explosion, Engine.ActiveObjects());
		// The explosion made at 1 s must outlive 6 s and be gone by 6.1 s.
		RunTo(6.1f);
		Assert.DoesNotContain(explosion, Engine.ActiveObjects());
	}

	[Fact]
	public void Rotator2_EasesTheModelBackToItsFirstRotation() {
		Player player = Scenes.Game();
		Transform model = player.transform.GetChild(0);
		RunTo(0.5f);
		model.rotation = Quaternion.Euler(0, 90, 0);
		RunTo(0.52f);
		// By 0.52 s the yaw is eased from 90 down to 90 * 0.925, 83.25 degrees; by 3 s it is back
		// to its start.
		Near(Quaternion.Euler(0, 90 * 0.925f, 0) * Vector3.forward, model.forward);
		RunTo(3);
		Near(Vector3.forward, model.forward, 0.01f);
	}
}
