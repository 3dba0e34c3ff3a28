/*
 * Drives a pooled enemy ship that glides toward a point near the player, spins while spraying
 * random bullets, and repeats until its lifetime runs out, then heads up toward y 7. Start builds
 * its own 50-bullet pool one per frame, and Update waits for it through pooledBullets. Phase 0 is
 * a pause of three 0.5 second ticks; phase 1 fires ten bursts 0.25 seconds apart, then picks a new
 * target and returns to phase 0. Hits, death, score and deactivation follow the same flow as
 * enemy_ship_three, with 3 health and a 60 percent chance that a hit deals damage.
 */
using UnityEngine;
using System.Collections;

public class enemy_ship_two : MonoBehaviour
{
	//prefab
	public GameObject bulletObject;
	public GameObject explosion;
	private GameObject[] bullet;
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
	/// <summary>
	/// Target the ship eases toward; any pick below y -2 is replaced by one near the player's x
	/// with y from -1 to 2.
	/// </summary>
	private Vector3 movePos;
	//timers
	private float shootTimer;
	private bool isDead;
	private bool pooledBullets;
	private float deathCounter;
	/// <summary>
	/// Seconds before the ship leaves; the integer overload of Random.Range sets it to 10 to 14.
	/// </summary>
	private float lifeTimer;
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
		StartCoroutine("PoolBullets");
		phase = 0;
		shootTimer = 0;
		loopCount = 0;
		lifeTimer = Random.Range(10,15);
		health = 3;

		//target the player
		player = GameObject.FindGameObjectWithTag("Player");
		movePos = player.transform.position;
		if (movePos.y < -2)
		{
			// Integer overload, so y is -1, 0, 1 or 2.
			movePos = new Vector3(player.transform.position.x + Random.Range(-2.5f,2.5f), Random.Range(-1,3), 0);
		}

		//activity
		isDead = false;

		//level set up
		deathCounter = 3;

		// Each ship gets its own shot pitch between 1 and 1.5.
		shootSound.pitch = Random.Range(1f,1.5f);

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
			lifeTimer -= Time.deltaTime;
			shootTimer -= Time.deltaTime;

			//move to target position
			myTransform.position = Vector3.Slerp(myTransform.position, movePos, 1*Time.deltaTime);

			//if not killed then return back to pool
			if (lifeTimer <= 0 && movePos.y < 6)
			{
				//go offscreen
				phase = 2;
				// After this the movePos.y < 6 test fails, so the switch runs once; phase 2
				// matches no case, so the ship stops firing while it leaves.
				movePos = new Vector3(Random.Range(-5,5), 7, 0);

			}

			switch(phase)
			{
			//shoot spread
			case 0:
				// The branches below spawn no bullets, so three 0.5 second ticks make this phase a
				// pause of about a second.
				if (shootTimer <= 0)
				{
					if (gameDifficulty == 0)
					{
					}
					if (gameDifficulty == 1)
					{
					}
					if (gameDifficulty == 2)
					{
					}
					loopCount++;
					shootTimer = 0.5f;
				}
				if (loopCount >= 3)
				{
					loopCount = 0;
					phase++;
				}
				break;
			//shoot random stuff
			case 1:
				// Spins 1000 degrees per second; SetBullet sets bullet angles directly, so the
				// spin does not steer them.
				myTransform.Rotate(Vector3.forward*1000*Time.deltaTime);
				if (shootTimer <= 0)
				{
					// Per burst: 1, 2 or 4 bullets by difficulty at speed 1.5, 1.5 or 2.5, in
					// random whole-degree directions.
					if (gameDifficulty == 0)
					{
						SetBullet(myTransform.position,
						          Random.Range(0,360),
						          1.5f,
						          0);
					}
					if (gameDifficulty == 1)
					{
						for (int i = 0; i < 2; i++)
						{
							SetBullet(myTransform.position,
							          Random.Range(0,360),
							          1.5f,
							          0);
						}
					}
					if (gameDifficulty == 2)
					{
						for (int i = 0; i < 4; i++)
						{
							SetBullet(myTransform.position,
							          Random.Range(0,360),
							          2.5f,
							          0);
						}
					}
                    shootSound.Play();
					loopCount++;
					shootTimer = 0.25f;
				}
				// Ten bursts 0.25 seconds apart, the tenth about 2.25 seconds after the first, end
				// the phase.
				if (loopCount >= 10)
				{
					// New target within 2.5 units of the player on each axis, then the same low-y
					// replacement as Start.
					movePos = player.transform.position + 
						new Vector3(Random.Range(-2.5f,2.5f), Random.Range(-2.5f,2.5f), 0);
					if (movePos.y < -2)
					{
						movePos = new Vector3(player.transform.position.x + Random.Range(-2.5f,2.5f), Random.Range(-1,3), 0);
					}

					loopCount = 0;
					phase = 0;
				}
				break;
			}
		}
		//counts to death
		if (isDead)
		{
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
			// Integer 0..9; values 4..9 pass, so 6 hits in 10 deal damage.
			int temp = Random.Range(0, 10);
			col.transform.position = new Vector3(-3.5f,5.5f,0);

			if (temp > 3)
			{
				health -= col.GetComponent<bullet>().GetDamage();
				playerShootHitSource.Play();
				if (health <= 0)
				{
					//trigger camera shake
					StopCoroutine("ShakeCamera");
					StartCoroutine("ShakeCamera");

					//power up Chance
					
					int temp2 = Random.Range(0, 100);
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
					
					gameObject.GetComponent<SpriteRenderer>().enabled = false;
					gameObject.GetComponent<BoxCollider2D>().enabled = false;
					deathSound.Play();

					AddPlayerScore();
					isDead = true;
				}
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
	/// Re-finds the player and picks a fresh target and lifetime before restoring 3 health;
	/// shootTimer and bulletCount keep their values.
	/// </summary>
	public void Reset()
	{
		isDead = false;
		deathCounter = 3;
		lifeTimer = Random.Range(10,15);
		phase = 0;
		loopCount = 0;

		//target the player again
		player = GameObject.FindGameObjectWithTag("Player");
		movePos = player.transform.position;
		if (movePos.y < -2)
		{
			movePos = new Vector3(player.transform.position.x + Random.Range(-2.5f,2.5f), Random.Range(-1,3), 0);
		}

		//show itself
		gameObject.GetComponent<SpriteRenderer>().enabled = true;
		gameObject.GetComponent<BoxCollider2D>().enabled = true;

		SetHealth(3);
	}
	void AddPlayerScore()
	{
		temp_score = Random.Range(100,300);
		player.GetComponent<player>().AddScore(temp_score);
		GameObject Score = Instantiate(scoreParticle, myTransform.position, Quaternion.identity) as GameObject;
		Score.GetComponent<score_text_fade>().SetScore(temp_score);
	}

	void SetBullet(Vector3 pos, float rot, float speed, int type)
	{
		bulletCount++;
		// Wraps after 49; the oldest pooled bullet is reused even if still flying.
		if (bulletCount > 49)
		{
			bulletCount = 0;
		}
		// loopCount is read before this burst's increment, so only bullets fired while it is 0, 3,
		// 6 or 9 spawn a muzzle particle.
		if (loopCount%3 == 0)
		{
			Instantiate(shootParticle, pos, Quaternion.identity);
		}
		bullet[bulletCount].SetActive(true);
		bullet[bulletCount].transform.position = pos;
		bullet[bulletCount].transform.localEulerAngles = new Vector3(0,0,rot);
		bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
		bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
	}
	IEnumerator ShakeCamera()
	{
		for (int i = 0; i < 15; i++)
		{
			Camera.main.transform.position = new Vector3(Random.Range(-0.1f, 0.1f),Random.Range(-0.1f, 0.1f),-10);
			
			yield return null;
		}
		Camera.main.transform.position = new Vector3(0,0,-10);
	}
	/// <summary>
	/// Fills the pool one bullet per frame and only then sets pooledBullets, which Update waits on.
	/// </summary>
	IEnumerator PoolBullets()
	{
		//instantiate bullest to fill bullet array
		for (int i = 0; i < 50; i++)
		{
			bullet[i] = Instantiate(bulletObject, new Vector3(-100,-100,0), Quaternion.identity)
				as GameObject;
			bullet[i].transform.parent = GameObject.FindGameObjectWithTag("BulletHolder").transform;
			bullet[i].SetActive(false);
			yield return null;
		}
		pooledBullets = true;
	}

}
