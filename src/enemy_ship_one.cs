/*
 * Runs an enemy ship that first waits for its private pool of 50 bullets to fill, then alternates
 * between two attack phases aimed at the player. Phase 0 fires fan volleys every 0.75 seconds;
 * after five volleys it lifts the ship to y 4 and switches to phase 1. Phase 1 fires stretched
 * bullets every 0.5 seconds and, after ten volleys, picks a new low position and returns to phase
 * 0. When the lifetime runs out, the ship heads to y 6 and stops firing. Player bullets damage it
 * on some hits; at zero health it plays its death effects, awards score and deactivates three
 * seconds later.
 */
using UnityEngine;
using System.Collections;

public class enemy_ship_one : MonoBehaviour {

	public GameObject bulletObject;
	public GameObject explosion;
	public GameObject[] hit;
	public GameObject[] powerUp;
	/// <summary>
	/// Bullet pool filled one instance per frame by PoolBullets and cycled by SetBullet.
	/// </summary>
	private GameObject[] bullet;
	/// <summary>
	/// Last slot used; SetBullet increments first, so slot 1 is filled first and slot 0 only after
	/// wrapping past 49.
	/// </summary>
	private int bulletCount;
	private Transform myTransform;
	private int health;
	private int phase;
	private int loopCount;
	private float shootTimer;
	private float lifeTimer;
	private Vector3 movePos;
	private int gameDifficulty;
	/// <summary>
	/// Per-second factor for the Slerp step; it stays 1.
	/// </summary>
	private float moveSpeed;
	private bool isDead;
	private bool pooledBullets;
	private float deathCounter;
	private GameObject player;
	public AudioSource deathSound;
	public AudioSource shootSound;
	public AudioClip playerShootHit;
	private AudioSource playerShootHitSource;
	public GameObject powerParticle;
	public GameObject shootParticle;
	public GameObject scoreParticle;
	private int temp_score;

	// Use this for initialization
	void Start () {
		
		myTransform = gameObject.transform;
		pooledBullets = false;
		
		playerShootHitSource = gameObject.AddComponent<AudioSource> ();
		playerShootHitSource.clip = playerShootHit;

		//creating the bullets
		bullet = new GameObject[50];
		bulletCount = 0;
		StopCoroutine ("PoolBullets");
		StartCoroutine ("PoolBullets");

		phase = 0;
		shootTimer = 0.0f;
		loopCount = 0;
		health = 10;
		// First stop point, with float ranges: x from -3 to 3 and y from 1 to 3.
		movePos = new Vector3 (Random.Range (-3.0f, 3.0f), Random.Range (1.0f, 3.0f), 0.0f);
		moveSpeed = 1.0f;
		player = GameObject.FindGameObjectWithTag ("Player");
		gameDifficulty = (GameObject.FindGameObjectWithTag ("LevelSwitcher").GetComponent<game_difficulty> ()).GetDifficulty ();
		isDead = false;
		deathCounter = 3.0f;
		// A whole-number lifetime from 5 to 8 seconds, because the int Random.Range excludes 9.
		lifeTimer = Random.Range (5, 9);



	}
	
	// Update is called once per frame
	void Update () {
		
		if (!isDead && pooledBullets) {
			
			//shoot the player, then sleep.
			shootTimer -= Time.deltaTime;
			lifeTimer -= Time.deltaTime;
			// Slerp treats both positions as vectors from the world origin, so the ship eases
			// along a curve rather than a straight line, covering a fraction of the remaining way
			// each frame.
			myTransform.position = Vector3.Slerp (myTransform.position, movePos, moveSpeed * Time.deltaTime);

			if (lifeTimer <= 0) {

				// Before leaving, movePos.y is at most 4; it becomes 6 here, so this branch runs
				// only once. Phase 2 falls to the default case, so firing stops.
				if(movePos.y < 5.5f){
					phase = 2;
					movePos = new Vector3 (Random.Range (-4, 4), 6.0f, 0.0f);
				}
			}


			switch (phase) {
			case 0:
				
				//stay and aim
				//wait for timer to run down and shoot
				if (shootTimer <= 0.0f) {
					
					//easy, normal, and hard mode shoot barrage
					if(gameDifficulty == 0)
					{
						// Easy fires 3 bullets at -25, 0 and +25 degrees around the aim angle, at
						// speed 2 and type 3.
						for(int g = 0; g < 3; g+=1){
							
							SetBullet(myTransform.position, 
							          RotateToPlayer() - 25.0f + g * 25,
							          2.0f, 3);
						}
					}
					
					if(gameDifficulty == 1)
					{
						// Normal fires each of the same three angles twice, at speeds 2 and 2.5,
						// so each angle sends a pair that spreads apart along its line: 6 bullets
						// in all.
						for(int g = 0; g < 3; g+=1){
							
							SetBullet(myTransform.position,
							          RotateToPlayer() - 25.0f + g * 25,
							          2.0f, 3);
							
							
							
							SetBullet(myTransform.position, 
							          RotateToPlayer() - 25.0f + g * 25,
							          2.5f, 3);
						}
					}
					
					
					if(gameDifficulty == 2)
					{
						// Hard widens to five angles from -50 to +50 in 25 degree steps, each
						// fired at speeds 3 and 3.5: 10 bullets per volley from a pool of 50.
						for(int g = 0; g < 5; g+=1){
							
							SetBullet(myTransform.position, 
							          RotateToPlayer() - 50.0f + g * 25,
							          3.0f, 3);
							
							
							SetBullet(myTransform.position, 
							          RotateToPlayer() - 50.0f + g * 25,
							          3.5f, 3);
						}
					}

					// Each volley counts once toward the phase change, at any difficulty.
					loopCount += 1;
					shootSound.Play();
					shootTimer = 0.75f;
				}
				
				//test for phase change
				if(loopCount >= 5)
				{
					
					// After five volleys 0.75 seconds apart, the ship switches phase, keeps its x
					// and rises to y 4.
					loopCount = 0;
					phase = 1;
					
					//move the enemy ship
					movePos = new Vector3(movePos.x, 4.0f, 0.0f);
				}
				
				break;
				
			case 1:
				if (shootTimer <= 0.0f) {
					
					//easy, normal, and hard mode shoot bean sprout
					if(gameDifficulty == 0)
					{
						for(int g = 0; g < 2; g+=1){
							
							// The Vector2 scale converts implicitly to a Vector3 with z 0, giving
							// a narrow, long bullet. Easy fires 2 of them at -20 and +20 degrees
							// at speed 4.
							SetBullet(myTransform.position, 
							          RotateToPlayer() - 20.0f + g * 40, 
							          4.0f, 3, new Vector2(0.25f, 1.50f));
						}
					}
					
					if(gameDifficulty == 1)
					{
						for(int g = 0; g < 2; g+=1){
							
							SetBullet(myTransform.position, 
							          RotateToPlayer() - 20.0f + g * 40, 
							          4.5f, 3, new Vector2(0.25f, 1.50f));
						}
					}
					
					
					if(gameDifficulty == 2)
					{
						// Hard fires 3 at -20, 0 and +20 degrees at speed 5.5; normal keeps easy's
						// two angles at speed 4.5.
						for(int g = 0; g < 3; g+=1){
							
							SetBullet(myTransform.position, 
							          RotateToPlayer() - 20.0f + g * 20, 
							          5.5f, 3, new Vector2(0.25f, 1.50f));
						}
					}

					loopCount += 1;
					shootSound.Play();
					shootTimer = 0.5f;
				}
				
				//test for phase change
				if(loopCount >= 10)
				{
					
					// After ten volleys 0.5 seconds apart, the ship returns to phase 0 with a new
					// random low stop point.
					loopCount = 0;
					phase = 0;
					
					//move the enemy ship
					movePos = new Vector3(Random.Range(-3.0f,3.0f), Random.Range(1.0f, 3.0f), 0.0f);
				}
				
				break;
				
				//nothing	
			default:
				
				break;
			}


		}

		//check to destroy self
		if (isDead) {
			// Counts only after a fatal hit sets isDead; at zero the object is deactivated.
			deathCounter -= Time.deltaTime;
			
		}
		
		if (deathCounter <= 0) {
			gameObject.SetActive(false);
		}

	}

	void OnTriggerEnter2D(Collider2D col){

		if (col.gameObject.tag == "PlayerBullet") {

			int r = Random.Range (0, 10);
			// Every player bullet that touches the ship is moved to this fixed spot, whether or
			// not it deals damage.
			col.transform.position = new Vector3 (-3.5f, 5.5f, 0.0f);

			// r runs 0 to 9, so 6 through 9 pass: 4 hits in 10 deal damage.
			if(r > 5)
			{

				health -= col.GetComponent<bullet>().GetDamage();
				playerShootHitSource.Play ();

				if(health <= 0)
				{
					// Stopping before starting keeps only one shake moving the camera.
					StopCoroutine("ShakeCamera");
					StartCoroutine("ShakeCamera");


					int r2 = Random.Range(0, 100);
					
					// r2 runs 0 to 99, so 19 values in 100 drop one of the first three power-ups.
					if(r2 > 80){
						Instantiate(powerUp[Random.Range(0, 3)], myTransform.position, Quaternion.identity);
					}

					
					Instantiate(explosion, myTransform.position, Quaternion.identity);


					for(int i = 0; i < 3; i+=1)
					{
						Instantiate(powerParticle, myTransform.position + new Vector3(Random.Range(-0.5f, 0.5f),Random.Range(-0.5f, 0.5f) , 0.0f), Quaternion.identity);
					}
					
					// Disabling the sprite and collider, rather than the object, lets the death
					// sound play and the countdown run.
					gameObject.GetComponent<SpriteRenderer> ().enabled = false;
					gameObject.GetComponent<BoxCollider2D> ().enabled = false;
					deathSound.Play();
					AddPlayerScore();
					isDead = true;
				}
				
				// Skipped after a fatal hit, so only hits the ship survives spawn a hit effect.
				if(health > 0)
				{
				    Instantiate (hit [Random.Range (0, 3)], myTransform.position, Quaternion.identity);
				}
			}
		}


     }

	public void SetHealth(int amount)
	{
		health = amount;
	}

	public void Reset()
	{
		isDead = false;
		deathCounter = 3.0f;
		// Restores the full starting cycle for reuse, but shootTimer keeps its last value.
		lifeTimer = Random.Range (5, 9);
		movePos = new Vector3 (Random.Range (-3.0f, 3.0f), Random.Range (1.0f, 3.0f), 0.0f);
		// movePos, phase and loopCount match Start, so the ship begins again with phase 0 volleys.
		phase = 0;
		loopCount = 0;
		gameObject.GetComponent<SpriteRenderer> ().enabled = true;
		gameObject.GetComponent<BoxCollider2D> ().enabled = true;
		SetHealth (10);
	}

	private void AddPlayerScore()
	{
		// A random whole number from 100 to 299; the same value goes to the player and to the
		// spawned score text.
		temp_score = Random.Range (100, 300);

		player.GetComponent<player> ().AddScore (temp_score);

		//spawn the score particle
		GameObject s = Instantiate(scoreParticle, myTransform.position, Quaternion.identity) as GameObject;
		s.GetComponent<score_text_fade>().SetScore(temp_score);
	}

	//rotates the bullet to face the player
	private float RotateToPlayer(){
		
		// Aims from the ship to the player: side_c is their vertical gap and side_a their
		// horizontal gap, giving atan(horizontal/vertical) in degrees, with 3.1415 for pi. It
		// becomes 180 minus that when the player is lower and is negated when the player is
		// further right. Example: ship (0,0) and player (1,-1) give 45, then 135, then -135; a
		// player straight below gives 180.
		float x_1 = player.transform.position.x;
		float x_2 = myTransform.position.x;
		
		float y_1 = player.transform.position.y;
		float y_2 = myTransform.position.y;
		
		float x_3 = player.transform.position.x;
		float y_3 = myTransform.position.y;
		
		float side_c = Mathf.Sqrt(Mathf.Pow(x_3-x_1, 2.0f) + Mathf.Pow(y_3-y_1, 2.0f));
		
		float side_a = Mathf.Sqrt(Mathf.Pow(x_3-x_2, 2.0f) + Mathf.Pow(y_3-y_2, 2.0f));
		
		float angle = Mathf.Atan(side_a/side_c);
		angle = angle * 180.0f;
		angle = angle/3.1415f;
		
		if (y_1 < y_2) {
			angle = 180.0f - angle;
		}
		
		if(x_1 > x_2)
		{
			angle = angle * -1;
		}
		
		
		return angle;
	}

	private void SetBullet(Vector3 pos, float rot, float speed, int type)
	{
		bulletCount += 1;
		
		if (bulletCount > 49) {
			bulletCount = 0;
		}

		// One shootParticle per bullet, so a hard phase-0 volley spawns 10 of them.
		Instantiate (shootParticle, pos, Quaternion.identity);

		bullet [bulletCount].SetActive (true);
		bullet [bulletCount].transform.position = pos;
		bullet [bulletCount].transform.localEulerAngles = new Vector3 (0.0f, 0.0f, rot);
		bullet [bulletCount].GetComponent<bullet> ().SetSpeed (speed);
		bullet [bulletCount].GetComponent<bullet> ().SetBulletType (type);
		bullet [bulletCount].transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
	}

	/// <summary>
	/// Used by phase 1 to pass the stretched scale.
	/// </summary>
	private void SetBullet(Vector3 pos, float rot, float speed, int type, Vector3 scale)
	{
		bulletCount += 1;
		
		if (bulletCount > 49) {
			bulletCount = 0;
		}

		Instantiate (shootParticle, pos, Quaternion.identity);

		bullet [bulletCount].SetActive (true);
		bullet [bulletCount].transform.position = pos;
		bullet [bulletCount].transform.localEulerAngles = new Vector3 (0.0f, 0.0f, rot);
		bullet [bulletCount].GetComponent<bullet> ().SetSpeed (speed);
		bullet [bulletCount].GetComponent<bullet> ().SetBulletType (type);
		bullet [bulletCount].transform.localScale = scale;
	}
	
	/// <summary>
	/// Same angle math as RotateToPlayer, aiming from pos_2 toward pos_1.
	/// </summary>
	private float RotateToPoint(Vector3 pos_1, Vector3 pos_2){
		
		float x_1 = pos_1.x;
		float x_2 = pos_2.x;
		float y_1 = pos_1.y;
		float y_2 = pos_2.y;
		
		float x_3 = pos_1.x;
		float y_3 = pos_2.y;
		
		float side_c = Mathf.Sqrt(Mathf.Pow(x_3-x_1, 2.0f) + Mathf.Pow(y_3-y_1, 2.0f));
		float side_a = Mathf.Sqrt(Mathf.Pow(x_3-x_2, 2.0f) + Mathf.Pow(y_3-y_2, 2.0f));
		
		
		float angle = Mathf.Atan(side_a/side_c);
		angle = angle * 180.0f;
		angle = angle/3.1415f;
		
		if (y_1 < y_2) {
			angle = 180.0f - angle;
		}
		
		if(x_1 > x_2)
		{
			angle = angle * -1;
		}
		
		
		return angle;
	}
	
	private IEnumerator ShakeCamera()
	{
		// Shakes for 15 frames with offsets up to 0.1 each way, then sets the camera to (0,0,-10).
		for(int i = 0; i < 15; i+= 1)
		{
			Camera.main.transform.position = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), -10);
			
			yield return null;
		}
		Camera.main.transform.position = new Vector3(0,0, -10);
		
	}
	

	//pool all the bullets in the scene
	private IEnumerator PoolBullets(){
		
		// One bullet per frame over 50 frames, each inactive, off-screen and parented to the
		// BulletHolder object.
		for (int i = 0; i < 50; i+= 1) {
			bullet[i] = Instantiate (bulletObject, new Vector3(-100.0f, -100.0f, 0.0f), Quaternion.identity) as GameObject;
			bullet[i].transform.parent = GameObject.FindGameObjectWithTag("BulletHolder").transform;
			bullet[i].SetActive (false);
			
			yield return null;
		}
		// Update starts moving and firing only once this flag is set.
		pooledBullets = true;
	}



}
