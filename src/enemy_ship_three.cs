/*
 * Drives a pooled enemy ship that drifts down, fires at the player from its own pool of 50
 * bullets, and plays a death sequence when shot down. Start fills the pool one bullet per frame
 * through PoolBullets, and Update neither moves nor fires until pooledBullets is set. Update then
 * runs a phase machine: phase 0 fires two aimed spread volleys a second apart, and phase 1 fires
 * bursts of random bullets each second. OnTriggerEnter2D applies player bullet damage and, at zero
 * health, hides the ship and awards score. Update deactivates the ship below y -5.5 or 3 seconds
 * after death, and Reset restores it for reuse.
 */
using UnityEngine;
using System.Collections;

public class enemy_ship_three : MonoBehaviour
{
	//prefab
	public GameObject bulletObject;
	public GameObject explosion;
	/// <summary>
	/// Filled by PoolBullets and used as a ring by SetBullet through bulletCount, so each shot
	/// reuses the instance fired 50 shots earlier, even if that bullet is still in flight.
	/// </summary>
	private GameObject[] bullet;
	/// <summary>
	/// Hit effects and power-ups are picked with Random.Range(0,3), so each of these arrays needs
	/// at least three entries.
	/// </summary>
	public GameObject[] hit;
	public GameObject[] powerUp;

	//shooting props
	private int bulletCount;
	//transform position
	private Transform myTransform;
	private int health;

	//pattern stuff
	private int phase;
	private int loopCount;

	//timers
	private float shootTimer;
	private bool isDead;
	private bool pooledBullets;
	private float deathCounter;
	private int gameDifficulty;

	private GameObject player;

	//sound
	public AudioSource deathSound, shootSound;
	public AudioClip playerShootHit;
	private AudioSource playerShootHitSource;

	//new effect particle
	public GameObject powerParticle, shootParticle, scoreParticle;
	
	//score
	private int temp_score;

	// Use this for initialization
	void Start ()
	{
		myTransform = gameObject.transform;
		pooledBullets = false;

		playerShootHitSource = gameObject.AddComponent<AudioSource>();
		playerShootHitSource.clip = playerShootHit;

		//initializing values
		//pooling bullets
		bullet = new GameObject[50];
		bulletCount = 0;
		StopCoroutine("PoolBullets");
		// Update neither moves nor fires until this coroutine has filled the pool.
		StartCoroutine("PoolBullets");


		phase = 0;
		shootTimer = 0;

		loopCount = 0;

		//health
		health = 8;

		//target the player
		player = GameObject.FindGameObjectWithTag("Player");


		//activity
		isDead = false;
	
		//level set up
		deathCounter = 3;

		//difficulty
		gameDifficulty = GameObject.FindGameObjectWithTag("LevelSwitcher").GetComponent<game_difficulty>().GetDifficulty();
	}

	// Update is called once per frame
	void Update ()
	{
		//if not dead
		if (!isDead && pooledBullets)
		{
			//decrement the timer
			shootTimer -= Time.deltaTime;
		
			//move down
			myTransform.Translate(Vector3.down*1.5f*Time.deltaTime);
		
			//if not killed then return back to pool
			if (myTransform.position.y < -5.5f)
			{
				//hide self
				gameObject.SetActive(false);
			}
			
			// Phase 0 fires the aimed spread and phase 1 the random bursts; any other phase value
			// fires nothing.
			switch(phase)
			{
			//shoot spread
			case 0:
				// shootTimer starts at 0, so the first volley fires on the first ready frame and
				// each later one 1 second after the previous.
				if (shootTimer <= 0)
				{
					if (gameDifficulty == 0)
					{
						// Each volley is six bullets around the aim angle from RotateToPoint:
						// three at -25, 0 and +25 degrees, two at -15 and +15, one straight on,
						// with the inner shots faster. Example: aim 180 (player straight below)
						// gives 155, 180, 205, then 165, 195, then 180.
						for (int i = 0; i < 3; i++)
						{
							SetBullet(myTransform.position,
							          (RotateToPoint(player.transform.position, myTransform.position)-25)+i*25,
							          3.0f,
							          0);
						}
						for (int i = 0; i < 2; i++)
						{
							SetBullet(myTransform.position,
							          (RotateToPoint(player.transform.position, myTransform.position)-15)+i*30,
							          3.5f,
							          0);
						}
						SetBullet(myTransform.position,
						          RotateToPoint(player.transform.position, myTransform.position),
						          4.0f,
						          0);
					}
					if (gameDifficulty == 1)
					{
						for (int i = 0; i < 3; i++)
						{
							SetBullet(myTransform.position,
							          (RotateToPoint(player.transform.position, myTransform.position)-25)+i*25,
							          3.0f,
							          0);
						}
						for (int i = 0; i < 2; i++)
						{
							SetBullet(myTransform.position,
							          (RotateToPoint(player.transform.position, myTransform.position)-15)+i*30,
							          3.5f,
							          0);
						}
						SetBullet(myTransform.position,
						          RotateToPoint(player.transform.position, myTransform.position),
						          4.0f,
						          0);
					}
					// Difficulty 2 uses the same angles with every speed one unit higher;
					// difficulties 0 and 1 share speeds 3, 3.5 and 4.
					if (gameDifficulty == 2)
					{
						for (int i = 0; i < 3; i++)
						{
							SetBullet(myTransform.position,
							          (RotateToPoint(player.transform.position, myTransform.position)-25)+i*25,
							          4.0f,
							          0);
						}
						for (int i = 0; i < 2; i++)
						{
							SetBullet(myTransform.position,
							          (RotateToPoint(player.transform.position, myTransform.position)-15)+i*30,
							          4.5f,
							          0);
						}
						SetBullet(myTransform.position,
						          RotateToPoint(player.transform.position, myTransform.position),
						          5.0f,
						          0);
					}
					loopCount++;
					shootSound.Play();
					shootTimer = 1f;
				}
				// Two volleys end phase 0, and loopCount restarts at 0 for phase 1.
				if (loopCount >= 2)
				{
					loopCount = 0;
					phase++;
				}
				break;

			//shoot random stuff
			case 1:
				if (shootTimer <= 0)
				{
					if (gameDifficulty == 0)
					{
						for (int i = 0; i < 5; i++)
						{
							// Bursts hold 5, 7 or 9 bullets of type 2 by difficulty, with random
							// speeds from 0.5–1.0, 0.5–1.5 or 1.0–3.0; the integer overload of
							// Random.Range gives whole-degree angles from 0 to 359.
							SetBullet(myTransform.position,
							          Random.Range(0,360),
							          Random.Range(0.5f, 1.0f),
							          2);
						}
					}
					if (gameDifficulty == 1)
					{
						for (int i = 0; i < 7; i++)
						{
							SetBullet(myTransform.position,
							          Random.Range(0,360),
							          Random.Range(0.5f, 1.5f),
							          2);
						}
					}
					if (gameDifficulty == 2)
					{
						for (int i = 0; i < 9; i++)
						{
							SetBullet(myTransform.position,
							          Random.Range(0,360),
							          Random.Range(1.0f, 3.0f),
							          2);
						}
					}
					loopCount++;
					shootSound.Play();
					shootTimer = 1f;
				}
				break;
			}
		}
		//counts to death
		if (isDead)
		{
			// Counts down only while isDead, so deactivation comes 3 seconds after the kill.
			deathCounter -= Time.deltaTime;
		}

		if (deathCounter <= 0)
		{
			gameObject.SetActive(false);
		}
	}
	void OnTriggerEnter2D(Collider2D col)
	{
		//if hit by player bullet
		if (col.gameObject.tag == "PlayerBullet")
		{
			// Integer 0..9; only 6..9 pass the check below, so 4 hits in 10 deal damage.
			int temp = Random.Range(0, 10);
			// Every player bullet that touches the ship is moved to this fixed point, whether or
			// not it deals damage.
			col.transform.position = new Vector3(-3.5f,5.5f,0);
			
			if (temp > 5)
			{
				health -= col.GetComponent<bullet>().GetDamage();
				playerShootHitSource.Play();
				if (health <= 0)
				{
					//trigger camera shake
					StopCoroutine("ShakeCamera");
					StartCoroutine("ShakeCamera");

					//smoke on end off
					myTransform.FindChild("SimpleFlame(Green)_1").gameObject.SetActive(false);
					myTransform.FindChild("SimpleFlame(Green)_2").gameObject.SetActive(false);
					
					//power up Chance

					int temp2 = Random.Range(0, 100);
					// Integer 0..99; values 81..99 pass, a 19 in 100 chance of a power-up.
					if (temp2 > 80)
					{
						Instantiate(powerUp[Random.Range(0,3)], myTransform.position, Quaternion.identity);
					}
					Instantiate(explosion, myTransform.position, Quaternion.identity);

					//instantiate power particles
					for (int i = 0; i < 3; i++)
					{
						Instantiate(powerParticle,
						            myTransform.position + new Vector3(Random.Range(-0.5f,0.5f),Random.Range(-0.5f,0.5f),0),
						            Quaternion.identity);
					}

					// The object stays active with its sprite hidden and collider off, so Update
					// keeps running the death countdown while no further hits register.
					gameObject.GetComponent<SpriteRenderer>().enabled = false;

					gameObject.GetComponent<BoxCollider2D>().enabled = false;
					deathSound.Play();

					AddPlayerScore();
					isDead = true;
				}
				// Tested after the death branch, so a killing hit spawns the explosion but no hit
				// effect.
				if (health > 0)
				{
					Instantiate(hit[Random.Range(0,3)], myTransform.position, Quaternion.identity);
				}
			}
		}
	}

	public void SetHealth(int amount)
	{
		health = amount;
	}
	/// <summary>
	/// Clears death and pattern state, shows the sprite, collider and both flames, and sets health
	/// back to 8; the bullet pool and bulletCount carry over.
	/// </summary>
	public void Reset()
	{
		isDead = false;
		deathCounter = 3;
		phase = 0;
		shootTimer = 0;
		loopCount = 0;
		
		//show itself
		gameObject.GetComponent<SpriteRenderer>().enabled = true;
		gameObject.GetComponent<BoxCollider2D>().enabled = true;
		transform.FindChild("SimpleFlame(Green)_1").gameObject.SetActive(true);
		transform.FindChild("SimpleFlame(Green)_2").gameObject.SetActive(true);
		
		SetHealth(8);
	}
	void AddPlayerScore()
	{
		temp_score = Random.Range(100,300);
		player.GetComponent<player>().AddScore(temp_score);
		GameObject Score = Instantiate(scoreParticle, myTransform.position, Quaternion.identity) as GameObject;
		Score.GetComponent<score_text_fade>().SetScore(temp_score);
	}
	//rotate to player function
	float RotateToPlayer()
	{
		float x1=player.transform.position.x;
		float y1=player.transform.position.y;
		
		float x2=myTransform.position.x;
		float y2=myTransform.position.y;
		
		float x3=player.transform.position.x;
		float y3=myTransform.position.y;
		
		float A=Mathf.Sqrt(Mathf.Pow(x3-x1,2) + Mathf.Pow(y3-y1,2));
		float B=Mathf.Sqrt(Mathf.Pow(x3-x2,2) + Mathf.Pow(y3-y2,2));
		float C = Mathf.Atan(B/A);
		
		C*=180;
		C/=3.1415f;
		
		if (y1 < y2)
		{
			C = 180-C;
		}
		if (x1>x2)
		{
			C*=-1;
		}
		return C;
	}
	//same thing with entering custom position
	float RotateToPoint(Vector3 pos_1, Vector3 pos_2)
	{
		
		// Returns the z rotation in degrees that turns an up axis at pos_2 toward pos_1. A is the
		// vertical gap and B the horizontal gap, so atan(B/A) is the angle off vertical, then
		// converted to degrees. Example: pos_2 (0,0), pos_1 (3,-3): A=3, B=3, giving 45; pos_1 is
		// lower, so 180-45=135; it is to the right, so -135, a clockwise turn.
		float x1=pos_1.x;
		float y1=pos_1.y;
		
		float x2=pos_2.x;
		float y2=pos_2.y;
		
		float x3=pos_1.x;
		float y3=pos_2.y;
		
		float A=Mathf.Sqrt(Mathf.Pow(x3-x1,2) + Mathf.Pow(y3-y1,2));
		float B=Mathf.Sqrt(Mathf.Pow(x3-x2,2) + Mathf.Pow(y3-y2,2));
		float C = Mathf.Atan(B/A);
		
		C*=180;
		C/=3.1415f;
		
		if (y1 < y2)
		{
			C = 180-C;
		}
		if (x1>x2)
		{
			C*=-1;
		}
		return C;
	}
	void SetBullet(Vector3 pos, float rot, float speed, int type)
	{
		// Pre-increment: the first shot uses index 1, and indices cycle 1..49, 0, 1 and so on.
		bulletCount++;
		if (bulletCount > 49)
		{
			bulletCount = 0;
		}

		Instantiate(shootParticle, pos, Quaternion.identity);

		bullet[bulletCount].SetActive(true);
		bullet[bulletCount].transform.position = pos;
		bullet[bulletCount].transform.localEulerAngles = new Vector3(0,0,rot);
		bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
		bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
		bullet[bulletCount].transform.localScale = new Vector3(1,1,1);
	}
	void SetBullet(Vector3 pos, float rot, float speed, int type, Vector3 scale)
	{
		bulletCount++;
		if (bulletCount > 49)
		{
			bulletCount = 0;
		}

		Instantiate(shootParticle, pos, Quaternion.identity);

		bullet[bulletCount].SetActive(true);
		bullet[bulletCount].transform.position = pos;
		bullet[bulletCount].transform.localEulerAngles = new Vector3(0,0,rot);
		bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
		bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
		bullet[bulletCount].transform.localScale = scale;
	}
	IEnumerator ShakeCamera()
	{
		// For 15 frames the main camera jitters up to 0.1 units on x and y; afterward it is set to
		// (0,0,-10) whatever its earlier position.
		for (int i = 0; i < 15; i++)
		{
			Camera.main.transform.position = new Vector3(Random.Range(-0.1f, 0.1f),Random.Range(-0.1f, 0.1f),-10);

			yield return null;
		}
		Camera.main.transform.position = new Vector3(0,0,-10);
	}
	IEnumerator PoolBullets()
	{
		//instantiate bullest to fill bullet array
		for (int i = 0; i < 50; i++)
		{
			// Each bullet is created at (-100,-100), parented under the object tagged
			// BulletHolder, and kept inactive until SetBullet uses it.
			bullet[i] = Instantiate(bulletObject, new Vector3(-100,-100,0), Quaternion.identity)
				as GameObject;
			bullet[i].transform.parent = GameObject.FindGameObjectWithTag("BulletHolder").transform;
			bullet[i].SetActive(false);
			yield return null;
		}
		pooledBullets = true;
	}
}
