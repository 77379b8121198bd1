/*
 * Runs the arcade game. Arrow keys accelerate the player, and holding Space turns on the laser.
 * Falling-back spawn chances create PooPlane enemies that grow more frequent over time. PooPlane
 * reports back through AddScore and GG. Update shows the score text and restarts after game over
 * when Space is pressed.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public GameObject Laser;
	public Transform laserTip;
	public ParticleSystem laserParticles;
	public GameObject PooPlane;
	bool gameOver = false;
	int score = 0;
	int highScore = 0;
	public GUIText scoreText;
	public GUIText highscoreText;
	public GUIText GG1;
	public GUIText GG2;
	public Vector3 vel = Vector3.zero;
	public float accel = 1000;
	public float friction = 5f;
	public float rotMult = 1f;
	float spawnChance = 0.005f;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	void FixedUpdate()
	{
		Vector2 direction = Vector2.zero;
		
		if(Input.GetKey(KeyCode.LeftArrow))
		{
			direction.x -= 1;
		}
		
		if(Input.GetKey(KeyCode.RightArrow))
		{
			direction.x += 1;
		}
		
		if(Input.GetKey(KeyCode.UpArrow))
		{
			// Up makes y negative, and the negation below turns it into +z.
			direction.y -= 1;
		}
		
		if(Input.GetKey(KeyCode.DownArrow))
		{
			direction.y += 1;
		}
		
		Vector3 moveDirection = new Vector3(direction.x, 0, -direction.y);

		vel += moveDirection*accel*Time.fixedDeltaTime;
		// Friction is proportional to speed, so top speed is accel/friction, 1000/5 = 200 units
		// per second.
		vel -= vel*friction*Time.fixedDeltaTime;
		
		transform.localRotation = Quaternion.Euler(-vel.z*rotMult*0.5f, vel.x*rotMult, 0);
		
		transform.position += vel*Time.fixedDeltaTime;
		
		if(Input.GetKey(KeyCode.Space))
		{
			Laser.renderer.enabled = true;
			Camera.main.GetComponent<GameCamera>().paniek = true;
			laserParticles.enableEmission = true;
			Laser.collider.enabled = true;
			// Eases the volume halfway toward 0.15 each step while firing, and halfway toward 0
			// otherwise.
			audio.volume -= (audio.volume-0.15f)*0.5f;
		}
		else
		{
			Laser.renderer.enabled = false;
			Camera.main.GetComponent<GameCamera>().paniek = false;
			laserParticles.enableEmission = false;
			Laser.collider.enabled = false;
			audio.volume -= (audio.volume)*0.5f;
		}
		
		Laser.transform.position = new Vector3(laserTip.position.x, Laser.transform.position.y, laserTip.position.z);
		
		// The chance grows 0.1% per physics step; after 1000 steps it is about 2.72 times larger.
		spawnChance *= 1.001f;
		print (spawnChance);
		if(Random.value < spawnChance && Time.time > 7f && !gameOver)
		{
			// Random.Range with ints excludes the maximum, so x is -7 to 6 and z is -5 to 4.
			Vector3 spawn = new Vector3(Random.Range(-7, 7), -500f, Random.Range(-5, 5));
			Instantiate(PooPlane, spawn, Quaternion.Euler(0f, Random.Range(0,360), 0f));
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		scoreText.text = "Score: "+score;
		highscoreText.text = "Highscore: "+highScore;
		
		if(gameOver)
		{
			GG1.enabled = true;
			GG2.enabled = true;
		
		
		}
		else
		{
			GG1.enabled = false;
			GG2.enabled = false;
		}
		if(gameOver && Input.GetKeyDown(KeyCode.Space))
		{
			gameOver = false;
			score = 0;
			// highScore is kept across restarts.
			spawnChance = 0.005f;
		}
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
	
	public void AddScore()
	{
		score++;
		if(score > highScore) highScore = score;
	}
	
	public void GG()
	{
		gameOver = true;
		// Every object tagged Enemy is expected to have a PooPlane component.
		foreach(GameObject go in GameObject.FindGameObjectsWithTag("Enemy"))
		{
			go.GetComponent<PooPlane>().Remove();
		}
	}
}
