/*
 * Runs a boss encounter that disables other tagged enemies and builds a pool of 250 bullets over
 * 250 frames. It also plays an intro dialogue that must end before the boss moves, attacks or
 * takes damage. Update drives a phase state machine keyed on health percentage. Each phase fires
 * patterns from the pool through SetBullet, with counts, speeds and angles varying by difficulty,
 * and then adjusts pooled bullets every frame. Player bullets hitting the trigger lower health,
 * and at zero the death effects play, score is awarded and a countdown disables the object. Each
 * phase change and the death start ClearBullets, which turns still-active pooled bullets into
 * score.
 */
using UnityEngine;
using System.Collections;

public class boss_two : MonoBehaviour 
{
	public GameObject bulletObject;
	public GameObject explosion;
	public GameObject miniExplosion;
	public GameObject shockwave;
	public GameObject invertScreen;
	
	public GameObject[] hit;
	public GameObject[] powerUp;
	/// <summary>
	/// Pool filled by PoolBullets; the per-frame loops in Update index all 250 slots, which is why
	/// Update waits for pooledBullets before running them.
	/// </summary>
	GameObject[] bullet;
	/// <summary>
	/// Slot handed out most recently; SetBullet increments before use, so the first bullet lands in
	/// slot 1 and slot 0 is only reached after wrapping past 249.
	/// </summary>
	int bulletCount;
	
	Transform myTransform;
	
	public float health;
	public float maxHealth;
	/// <summary>
	/// Attack phase; Update advances it when health percentage falls to 80, 60, 50, 35, 10 and 0.
	/// </summary>
	int phase;
	/// <summary>
	/// Counts volleys in phases 4 and 5; taken modulo to decide when to pick a new move target or
	/// fire a random scatter.
	/// </summary>
	int loopCount;
	/// <summary>
	/// Seconds until the next volley, decremented only while the attack branch in Update runs.
	/// </summary>
	float shootTimer;
	Vector3 movePos;
	/// <summary>
	/// Read once in Start; the pattern branches test for 0, 1 and 2.
	/// </summary>
	int gameDifficulty;
	/// <summary>
	/// Lerp factor per second; dropped to 0.25 on entering phase 5 so the boss drifts more slowly
	/// there.
	/// </summary>
	float moveSpeed;
	bool isDead;
	/// <summary>
	/// Set true by PoolBullets once all 250 slots exist; gates both attacks and damage.
	/// </summary>
	bool pooledBullets;
	/// <summary>
	/// Seconds between death and disabling the object; counts down from 3 only while isDead and
	/// pooledBullets are both true.
	/// </summary>
	float deathCounter;
	
	private GameObject player;

	public AudioSource deathSound;
	public AudioSource shootSound;
	public AudioSource laserSound;
	
	public AudioClip playerShootHit;
	public AudioClip finalDeathExplosion;
	AudioSource playerShootHitSource;
	AudioSource finalDeathExplosionSource;

	public GameObject powerParticle;
	public GameObject shootParticle;
	public GameObject scoreParticle;
	
	/// <summary>
	/// Shared scratch value: an angle offset in phases 1 to 4 and a random bullet scale in phase 5.
	/// </summary>
	float temp_1;
	
	public GUIText dialogueText;
	public GameObject dialogueBackground;
	/// <summary>
	/// Number of times the player has advanced the dialogue; reaching 2 ends it.
	/// </summary>
	int dialogueCounter;
	/// <summary>
	/// True while the intro dialogue runs; blocks movement, attacks and damage.
	/// </summary>
	bool showDialogue;

	void Start ()
	{
		myTransform = gameObject.transform;
		
		// Two extra sources are added at runtime so the hit and final explosion clips can play
		// without cutting off the inspector-assigned sources.
		playerShootHitSource = gameObject.AddComponent<AudioSource> ();
		playerShootHitSource.clip = playerShootHit;
		
		finalDeathExplosionSource = gameObject.AddComponent<AudioSource> ();
		finalDeathExplosionSource.clip = finalDeathExplosion;
		
		dialogueText.text = "Another main ship is\napproaching.";
		dialogueBackground.transform.position = new Vector3(0f, -2.97f, 0f);
		dialogueCounter = 0;
		showDialogue = true;
		
		bullet = new GameObject[250];
		
		bulletCount = 0;

		StartCoroutine ("PoolBullets");
		// PoolBullets yields after its first instance, so its closing assignment of true happens
		// hundreds of frames later and is not undone by this line.
		pooledBullets = false;
		
		phase = 0;
		shootTimer = 0f;
		loopCount = 0;
		
		movePos = new Vector3 (0f, 3f, 0f);
		
		moveSpeed = 1f;
		
		gameDifficulty = GameObject.FindGameObjectWithTag ("LevelSwitcher").GetComponent<game_difficulty> ().GetDifficulty ();
		
		// Example: difficulty 2 gives 3250 + 200 = 3450 for both values, so GetHealthPct starts at
		// 100.
		health = maxHealth = 3250 + (gameDifficulty * 100);
		
		isDead = false;
		
		deathCounter = 3f;
		
		player = GameObject.FindGameObjectWithTag ("Player");
		
		temp_1 = 0f;
		
		//Destroys other enemies
		GameObject [] enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		// Every object tagged Enemy except one named "Boss 2" is deactivated and replaced by a
		// small explosion.
		for (int i = 0; i < enemies.Length; i++) 
		{
			if (enemies [i].name != "Boss 2") 
			{
				enemies [i].SetActive (false);
				Instantiate (miniExplosion, enemies [i].transform.position, Quaternion.identity);
			}
		}

		StartCoroutine("Dialogue");
	}
	
	void Update () 
	{
		// Nothing below in this block runs until the pool is full and the dialogue has closed.
		if (!isDead && pooledBullets && !showDialogue) 
		{
			shootTimer -= Time.deltaTime;
			// Moves a fraction moveSpeed * deltaTime of the remaining distance each frame, so the
			// boss eases in and slows as it nears movePos; at 60 fps and speed 1 that is about a
			// sixtieth per frame.
			myTransform.position = Vector3.Lerp (myTransform.position, movePos, moveSpeed * Time.deltaTime);
			
			switch (phase) 
			{
			case 0:
				// Phase 0 waits until the boss is near its y = 3 target as well as for the timer.
				if (myTransform.position.y < 3.1f && shootTimer <= 0f) 
				{
					if(gameDifficulty == 0)
					{
						// Subtracting (-1 + 2j, -0.5) gives two muzzles at x + 1 and x - 1, both
						// 0.5 above the boss; each fires five bullets at 140, 160, 180, 200 and
						// 220 degrees. Harder levels add a faster type 5 bullet on each angle.
						for(int j = 0; j < 2; j++)
						{
							for (int i = 0; i < 5; i++) 
							{
								SetBullet (myTransform.position - new Vector3 (-1f + j * 2f, -0.5f, 0f), 140 + i * 20, 5f, 4);
							}
						}
					}
					
					if(gameDifficulty == 1)
					{
						for(int j = 0; j < 2; j++)
						{
							for (int i = 0; i < 5; i++) 
							{
								SetBullet (myTransform.position - new Vector3 (-1f + j * 2f, -0.5f, 0f), 140 + i * 20, 5f, 4);
								SetBullet (myTransform.position - new Vector3 (-1f + j * 2f, -0.5f, 0f), 140 + i * 20, 5.5f, 5);
							}
						}
					}
					
					if(gameDifficulty == 2)
					{
						for(int j = 0; j < 2; j++)
						{
							for (int i = 0; i < 5; i++) 
							{
								SetBullet (myTransform.position - new Vector3 (-1f + j * 2f, -0.5f, 0f), 140 + i * 20, 5f, 4);
								SetBullet (myTransform.position - new Vector3 (-1f + j * 2f, -0.5f, 0f), 140 + i * 20, 6f, 5);
							}
						}
					}
					
					movePos = new Vector3 (Random.Range (-0.5f, 0.5f), 3f, 0f);
					
					Instantiate (shootParticle, myTransform.position - new Vector3 (-1f, -0.5f, 0f), Quaternion.identity);
					Instantiate (shootParticle, myTransform.position - new Vector3 (1f, -0.5f, 0f), Quaternion.identity);
					
					shootTimer = 0.5f;
				}
				
				// Every slot, active or not, loses 0.05 speed per frame until it is no longer
				// above 1.
				for (int i = 0; i < 250; i++) 
				{
					if (bullet [i].GetComponent<bullet> ().GetSpeed () > 1f) 
					{
						bullet [i].GetComponent<bullet> ().AddSpeed (-0.05f);
					}
				}
				
				if (GetHealthPct () <= 80f) 
				{
					// Stopping first means a new sweep replaces any running one instead of two
					// running at once.
					StopCoroutine ("ClearBullets");
					StartCoroutine ("ClearBullets");
					
					// Integer Random.Range excludes its upper bound, so index 0, 1 or 2 is chosen.
					Instantiate (powerUp [Random.Range (0, 3)], myTransform.position, Quaternion.identity);
					Instantiate (shockwave, myTransform.position, Quaternion.identity);
					movePos = new Vector3 (0f, 4f, 0f);
					phase = 1;
				}
				
				break;
			case 1:
				if(shootTimer <= 0f)
				{
					if(gameDifficulty == 0)
					{
						for(int j = 0; j < 2; j++)
						{
							// Eleven bullets at 10-degree steps from temp_1 + 130 to temp_1 + 230,
							// spawned at scale 0.1 as type 3 so the loop below can grow them; all
							// three difficulty branches fire the same volley.
							for(int i = 0; i < 11; i++)
							{
								SetBullet(myTransform.position - new Vector3(-1f + j * 2f, -0.5f, 0f), temp_1 + 130f + i * 10, 7f, 3, new Vector3(0.1f, 0.1f, 0.1f));
							}
						}
					}
					
					if(gameDifficulty == 1)
					{
						for(int j = 0; j < 2; j++)
						{
							for(int i = 0; i < 11; i++)
							{
								SetBullet(myTransform.position - new Vector3(-1f + j * 2f, -0.5f, 0f), temp_1 + 130f + i * 10, 7f, 3, new Vector3(0.1f, 0.1f, 0.1f));
							}
						}
					}
					
					if(gameDifficulty == 2)
					{
						for(int j = 0; j < 2; j++)
						{
							for(int i = 0; i < 11; i++)
							{
								SetBullet(myTransform.position - new Vector3(-1f + j * 2f, -0.5f, 0f), temp_1 + 130f + i * 10, 7f, 3, new Vector3(0.1f, 0.1f, 0.1f));
							}
						}
					}
					
					// The offset rises by 1 per volley; after the volley at 31 it becomes -30 and
					// then -29, so the fan sweeps back and forth over about 60 degrees.
					if(temp_1 > 30f)
					{
						temp_1 = -30f;
					}
					
					temp_1++;
					
					Instantiate (shootParticle, myTransform.position - new Vector3 (-1f, 0f), Quaternion.identity);
					Instantiate (shootParticle, myTransform.position - new Vector3 (1f, -0.5f, 0f), Quaternion.identity);
					
					shootTimer = 1f;
				}
				
				for (int i = 0; i < 250; i++)
				{
					// Type 3 bullets slow by 0.1 per frame toward speed 1 and grow 0.01 per frame
					// until their x scale reaches 1, 1.5 or 2 depending on difficulty.
					if (bullet [i].GetComponent<bullet> ().GetBulletType () == 3)
					{
						if (bullet [i].GetComponent<bullet> ().GetSpeed () > 1f)
						{
							bullet [i].GetComponent<bullet> ().AddSpeed (-0.1f);
						}
						if(gameDifficulty == 0)
						{
							if(bullet [i].transform.localScale.x < 1f)
							{
								bullet [i].transform.localScale += new Vector3(0.01f, 0.01f, 0.01f);
							}
						}
						if(gameDifficulty == 1)
						{
							if(bullet [i].transform.localScale.x < 1.5f)
							{
								bullet [i].transform.localScale += new Vector3(0.01f, 0.01f, 0.01f);
							}
						}
						if(gameDifficulty == 2)
						{
							if(bullet [i].transform.localScale.x < 2f)
							{
								bullet [i].transform.localScale += new Vector3(0.01f, 0.01f, 0.01f);
							}
						}
					}
				}
				
				if (GetHealthPct () <= 60f)
				{
					StopCoroutine ("ClearBullets");
					StartCoroutine ("ClearBullets");
					
					Instantiate (powerUp [Random.Range (0, 3)], myTransform.position, Quaternion.identity);
					Instantiate (shockwave, myTransform.position, Quaternion.identity);
					movePos = new Vector3 (0f, 2f, 0f);
					phase = 2;
				}
				break;
				
			case 2:
				if(shootTimer <= 0f)
				{
					if(gameDifficulty == 0)
					{
						for(int j = 0; j < 2; j++)
						{
							// Twelve bullets 30 degrees apart make a full ring from each muzzle;
							// between volleys the ring turns 10 or 7 degrees, or by a random whole
							// 0 to 359 on difficulty 2.
							for(int i = 0; i < 12; i++)
							{
								SetBullet(myTransform.position - new Vector3(-1f + j * 2f, -0.5f, 0f), temp_1 + i * 30, 4f, 0, new Vector3(1f, 1f, 1f));
							}
						}
						
						temp_1 += 10f;
					}

					if(gameDifficulty == 1)
					{
						for(int j = 0; j < 2; j++)
						{
							for(int i = 0; i < 12; i++)
							{
								SetBullet(myTransform.position - new Vector3(-1f + j * 2f, -0.5f, 0f), temp_1 + i * 30, 4f, 0, new Vector3(1f, 1f, 1f));
								SetBullet(myTransform.position - new Vector3(-1f + j * 2f, -0.5f, 0f), temp_1 + i * 30, 5f, 1, new Vector3(0.75f, 0.75f, 0.75f));
							}
						}
						
						temp_1 += 7f;
					}
					
					if(gameDifficulty == 2)
					{
						for(int j = 0; j < 2; j++)
						{
							for(int i = 0; i < 12; i++)
							{
								SetBullet(myTransform.position - new Vector3(-1f + j * 2f, -0.5f, 0f), temp_1 + i * 30, 4f, 0, new Vector3(1f, 1f, 1f));
								SetBullet(myTransform.position - new Vector3(-1f + j * 2f, -0.5f, 0f), temp_1 + i * 30, 5f, 1, new Vector3(0.75f, 0.75f, 0.75f));
							}
						}
						
						temp_1 += Random.Range(0, 360);
					}

					
					Instantiate (shootParticle, myTransform.position - new Vector3 (-1f, -0.5f, 0f), Quaternion.identity);
					Instantiate (shootParticle, myTransform.position - new Vector3 (1f, -0.5f, 0f), Quaternion.identity);
					shootTimer = 0.5f;
				}
				
				if (GetHealthPct () <= 50f) 
				{
					StopCoroutine ("ClearBullets");
					StartCoroutine ("ClearBullets");
					
					Instantiate (powerUp [Random.Range (0, 3)], myTransform.position, Quaternion.identity);
					Instantiate (shockwave, myTransform.position, Quaternion.identity);
					// Reset so the phase 3 rings start from angle 0.
					temp_1 = 0f;
					phase = 3;
				}
				break;
				
			case 3:
				if (shootTimer <= 0f) 
				{
					if(gameDifficulty == 0)
					{
						// Two overlapping rings of types 4 and 5 from one point 1.3 below the
						// boss; counts 10, 15 and 20 with spacing 36, 24 and 18 degrees each cover
						// 360, and the ring turns 13 degrees per volley.
						for (int i = 0; i < 10; i++) 
						{
							SetBullet (myTransform.position - new Vector3 (0f, 1.3f, 0f), temp_1 + i * 36, 2f, 4);
						}
						
						for (int i = 0; i < 10; i++) 
						{
							SetBullet (myTransform.position - new Vector3 (0f, 1.3f, 0f), temp_1 + i * 36, 2f, 5);
						}
					}
					
					if(gameDifficulty == 1)
					{
						for (int i = 0; i < 15; i++) 
						{
							SetBullet (myTransform.position - new Vector3 (0f, 1.3f, 0f), temp_1 + i * 24, 2f, 4);
						}
						
						for (int i = 0; i < 15; i++) 
						{
							SetBullet (myTransform.position - new Vector3 (0f, 1.3f, 0f), temp_1 + i * 24, 2f, 5);
						}
					}
					
					if(gameDifficulty == 2)
					{
						for (int i = 0; i < 20; i++) 
						{
							SetBullet (myTransform.position - new Vector3 (0f, 1.3f, 0f), temp_1 + i * 18, 3f, 4);
						}
						
						for (int i = 0; i < 20; i++) 
						{
							SetBullet (myTransform.position - new Vector3 (0f, 1.3f, 0f), temp_1 + i * 18, 3f, 5);
						}
					}
					
					temp_1 += 13f;
							
					Instantiate (shootParticle, myTransform.position - new Vector3 (0f, 1.3f, 0f), Quaternion.identity);
					
					shootTimer = 0.5f;
				}
				
				// Every slot grows 0.005 in x and y per frame; types 4 and 5 also turn 0.5 degree
				// per frame in opposite directions. SetBullet resets scale when a slot is reused.
				for (int i = 0; i < 250; i++) 
				{
					
					bullet [i].transform.localScale += new Vector3 (0.005f, 0.005f, 0f);
					
					if(bullet [i].GetComponent<bullet>().GetBulletType() == 4)
					{
						bullet [i].transform.localEulerAngles += new Vector3 (0f, 0f, 0.5f);
					}
					
					if(bullet [i].GetComponent<bullet>().GetBulletType() == 5)
					{
						bullet [i].transform.localEulerAngles -= new Vector3 (0f, 0f, 0.5f);
					}
				}
				
				if (GetHealthPct () <= 35f) 
				{
					StopCoroutine ("ClearBullets");
					StartCoroutine ("ClearBullets");
					
					Instantiate (powerUp [Random.Range (0, 3)], myTransform.position, Quaternion.identity);
					Instantiate (shockwave, myTransform.position, Quaternion.identity);
					loopCount = 0;
					temp_1 = 0f;
					phase = 4;
				}
				break;
				
			case 4:
				if (shootTimer <= 0f) 
				{
					if(gameDifficulty == 0)
					{
						// On volleys where loopCount is a multiple of 5, a new target is picked
						// within x -3 to 3 and y 1 to 3.5. Each volley is ten bullets at 20-degree
						// steps from temp_1 + 90 to temp_1 + 270. Difficulty changes the bullet
						// type, the turn per volley (13, 16 or 43) and the interval (0.25 or 0.1
						// seconds).
						if(loopCount % 5 == 0)
						{
							movePos = new Vector3(Random.Range(-3f, 3f), Random.Range(1f, 3.5f), 0f);
						}
						for (int i = 0; i < 10; i++) 
						{
							SetBullet (myTransform.position - new Vector3 (0f, 1.3f, 0f), temp_1 + 90f + i * 20, 3.5f, 0);
						}
						
						temp_1 += 13f;
						loopCount++;
							
						Instantiate (shootParticle, myTransform.position - new Vector3 (0f, 1.3f, 0f), Quaternion.identity);
						
						shootTimer = 0.25f;
					}
					
					if(gameDifficulty == 1)
					{
						if(loopCount % 5 == 0)
						{
							movePos = new Vector3(Random.Range(-3f, 3f), Random.Range(1f, 3.5f), 0f);
						}
						for (int i = 0; i < 10; i++) 
						{
							SetBullet (myTransform.position - new Vector3 (0f, 1.3f, 0f), temp_1 + 90f + i * 20, 3.5f, 1);
						}
						
						temp_1 += 16f;
						loopCount++;
							
						Instantiate (shootParticle, myTransform.position - new Vector3 (0f, 1.3f, 0f), Quaternion.identity);
						
						shootTimer = 0.25f;
					}
					
					if(gameDifficulty == 2)
					{
						if(loopCount % 5 == 0)
						{
							movePos = new Vector3(Random.Range(-3f, 3f), Random.Range(1f, 3.5f), 0f);
						}
						for (int i = 0; i < 10; i++) 
						{
							SetBullet (myTransform.position - new Vector3 (0f, 1.3f, 0f), temp_1 + 90f + i * 20, 3.5f, 1);
						}
						
						temp_1 += 43f;
						loopCount++;
							
						Instantiate (shootParticle, myTransform.position - new Vector3 (0f, 1.3f, 0f), Quaternion.identity);
						
						shootTimer = 0.1f;
					}
					
				}
				if (GetHealthPct () <= 10f) 
				{
					StopCoroutine ("ClearBullets");
					StartCoroutine ("ClearBullets");
					
					Instantiate (powerUp [Random.Range (0, 3)], myTransform.position, Quaternion.identity);
					Instantiate (shockwave, myTransform.position, Quaternion.identity);
					movePos = new Vector3 (0f, 2f, 0f);
					loopCount = 0;
					moveSpeed = 0.25f;
					phase = 5;
				}
				break;
				
			case 5:
				if (shootTimer <= 0f)
				{
					
					// This target choice sits outside the difficulty branches, but loopCount only
					// advances inside them.
					if(loopCount % 5 == 0)
					{
						movePos = new Vector3(Random.Range(-3.5f, 3.5f), Random.Range(0f, 4f), 0f);
					}
					if(gameDifficulty == 0)
					{
						for (int j = 0; j < 2; j++) 
						{
							for (int i = 0; i < 13; i++) 
							{
								// Drawn per bullet and used as x and y scale only on scatter
								// volleys.
								temp_1 = Random.Range(1f, 3.5f);
								
								// A scatter volley occurs when loopCount is a multiple of 5, 4 or
								// 3 by difficulty. It sends 26 bullets at random whole angles 0 to
								// 358, while other volleys fire a fan of 13 per muzzle from 120 to
								// 300 degrees in 15-degree steps.
								if(loopCount % 5 == 0)
								{
									SetBullet (myTransform.position - new Vector3 (-1f + j * 2f, -0.5f, 0f), Random.Range(0, 359), 2.5f, 3, new Vector3(temp_1, temp_1, 1f));
								}
								else
								{
									SetBullet (myTransform.position - new Vector3 (-1f + j * 2f, -0.5f, 0f), 120 + i * 15, 2.5f, 3);
								}
							}
						}
						
						loopCount++;
						Instantiate (shootParticle, myTransform.position - new Vector3 (-1f, -0.5f, 0f), Quaternion.identity);
						Instantiate (shootParticle, myTransform.position - new Vector3 (1f, -0.5f, 0f), Quaternion.identity);
						
						shootTimer = 0.5f;
					}
					
					if(gameDifficulty == 1)
					{
						for (int j = 0; j < 2; j++) 
						{
							for (int i = 0; i < 13; i++) 
							{
								temp_1 = Random.Range(1f, 3.5f);	
								
								if(loopCount % 4 == 0)
								{
									SetBullet (myTransform.position - new Vector3 (-1f + j * 2f, -0.5f, 0f), Random.Range(0, 359), 3f, 3, new Vector3(temp_1, temp_1, 1f));
								}
								else
								{
									SetBullet (myTransform.position - new Vector3 (-1f + j * 2f, -0.5f, 0f), 120 + i * 15, 2.5f, 3);
								}
							}
						}
						
						loopCount++;
						Instantiate (shootParticle, myTransform.position - new Vector3 (-1f, -0.5f, 0f), Quaternion.identity);
						Instantiate (shootParticle, myTransform.position - new Vector3 (1f, -0.5f, 0f), Quaternion.identity);
						
						shootTimer = 0.5f;
					}
					
					if(gameDifficulty == 2)
					{
						for (int j = 0; j < 2; j++) 
						{
							for (int i = 0; i < 13; i++) 
							{
								temp_1 = Random.Range(1f, 3.5f);
								
								if(loopCount % 3 == 0)
								{
									SetBullet (myTransform.position - new Vector3 (-1f + j * 2f, -0.5f, 0f), Random.Range(0, 359), 3.5f, 3, new Vector3(temp_1, temp_1, 1f));
								}
								else
								{
									SetBullet (myTransform.position - new Vector3 (-1f + j * 2f, -0.5f, 0f), 120 + i * 15, 2.5f, 3);
								}
							}
						}
						
						loopCount++;
						Instantiate (shootParticle, myTransform.position - new Vector3 (-1f, -0.5f, 0f), Quaternion.identity);
						Instantiate (shootParticle, myTransform.position - new Vector3 (1f, -0.5f, 0f), Quaternion.identity);
						
						shootTimer = 0.5f;
					}
					
				}
				
				if (GetHealthPct () <= 0f)
				{
					Instantiate (shockwave, myTransform.position, Quaternion.identity);
					// No case matches phase 6, so the switch fires nothing after this.
					phase = 6;
				}
				break;
			}
		}
			
		if (isDead && pooledBullets) 
		{
			deathCounter -= Time.deltaTime;
		}
			
		// Recentres the camera in case a shake was still running, then disables the boss; Unity
		// stops its coroutines when the object is deactivated.
		if (deathCounter <= 0f) 
		{
			Camera.main.transform.position = new Vector3 (0f, 0f, -10f);
			gameObject.SetActive (false);
		}
	}
	
	void OnTriggerEnter2D (Collider2D col)
	{
		if (col.gameObject.tag == "PlayerBullet" && !showDialogue && pooledBullets) 
		{
			// Damage applies when chance is above 4: 5 of 10 values normally, and in phase 5 the
			// range -20 to 9 leaves 5 of 30, so one hit in six counts.
			int chance = Random.Range (0, 10);
			
			if(phase == 5)
			{
				chance = Random.Range(-20, 10);
			}
			
			// The player bullet is moved to (-3.5, 5.5) whether or not the hit deals damage.
			col.transform.position = new Vector3 (-3.5f, 5.5f, 0f);

			if(chance > 4)
			{
				health -= col.GetComponent<bullet> ().GetDamage ();
				playerShootHitSource.Play ();

				// Death sequence: effects, score and a sweep of the remaining bullets and other
				// enemies. The renderer and collider are turned off rather than the object, so
				// coroutines and the death countdown keep running.
				if (health <= 0f) 
				{
					StartCoroutine ("ShakeCamera");
					StopCoroutine ("ClearBullets");
					StartCoroutine ("ClearBullets");
					
					finalDeathExplosionSource.Play ();
					Instantiate (explosion, myTransform.position, Quaternion.identity);
					Instantiate (invertScreen, myTransform.position + new Vector3(2f, 0f, 0f), Quaternion.identity);
					Instantiate (invertScreen, myTransform.position + new Vector3(-2f, 0f, 0f), Quaternion.identity);
					Instantiate (invertScreen, myTransform.position + new Vector3(0f, 2f, 0f), Quaternion.identity);
					Instantiate (invertScreen, myTransform.position + new Vector3(0f, -2f, 0f), Quaternion.identity);
					
					for (int i = 0; i < 3; i++) 
					{
						Instantiate (powerParticle, myTransform.position + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), 0f), Quaternion.identity);
					}
					
					gameObject.GetComponent<SpriteRenderer>().enabled = false;
					gameObject.GetComponent<BoxCollider2D>().enabled = false;
					
					deathSound.Play();
					
					GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
					for(int i = 0; i < enemies.Length; i++)
					{
						if(enemies[i].name != "Boss 2")
						{
							enemies[i].SetActive(false);
							Instantiate (miniExplosion, enemies[i].transform.position, Quaternion.identity);
						}
					}
					
					AddPlayerScore();
					isDead = true;
				}
				if (health > 0f) 
				{
					// Only a roll of 9 spawns a hit effect, one time in ten, at a random offset
					// within one unit.
					int hitChance = Random.Range (0, 10);
					
					if (hitChance >= 9) 
					{
						Instantiate (hit [Random.Range (0, 3)], myTransform.position + new Vector3 (Random.Range (-1f, 1f), Random.Range (-1f, 1f), 1f), Quaternion.identity);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Leaves maxHealth untouched, so an amount above it gives a percentage over 100.
	/// </summary>
	public void SetHealth(int amount)
	{
		health = amount;
	}
	
	public float GetHealthPct()
	{
		// Example: 2760 of 3450 gives 80, which ends phase 0.
		return (health / maxHealth) * 100f;
	}
	
	void AddPlayerScore()
	{
		// Integer Random.Range gives 25000 to 34999 points.
		player.GetComponent<player> ().AddScore (Random.Range (25000, 35000));
	}
	
	/// <summary>
	/// Takes the next pool slot as a ring buffer, wrapping after 249, so the 251st bullet reuses a
	/// slot that may still be in flight; scale is reset to 1.
	/// </summary>
	void SetBullet(Vector3 pos, float rot, float speed, int type)
	{
		bulletCount++;
		
		if(bulletCount > 249)
		{
			bulletCount = 0;
		}
		
		bullet[bulletCount].SetActive(true);
		bullet[bulletCount].transform.position = pos;
		bullet[bulletCount].transform.localEulerAngles = new Vector3(0f, 0f, rot);
		bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
		bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
		bullet[bulletCount].transform.localScale = new Vector3(1f, 1f, 1f);

	}
	
	/// <summary>
	/// Same ring-buffer slot allocation as the other overload, with a caller-given scale instead of
	/// 1.
	/// </summary>
	void SetBullet(Vector3 pos, float rot, float speed, int type, Vector3 scale)
	{
		bulletCount++;
		
		if(bulletCount > 249)
		{
			bulletCount = 0;
		}
		
		bullet[bulletCount].SetActive(true);
		bullet[bulletCount].transform.position = pos;
		bullet[bulletCount].transform.localEulerAngles = new Vector3(0f, 0f, rot);
		bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
		bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
		bullet[bulletCount].transform.localScale = scale;
	}
	
	/// <summary>
	/// For 200 frames the camera jumps to a random offset within 0.2 of the origin, keeping z at
	/// -10, then returns to centre.
	/// </summary>
	IEnumerator ShakeCamera()
	{
		for (int i = 0; i < 200; i++) 
		{
			Camera.main.transform.position = new Vector3 (Random.Range (-0.2f, 0.2f), Random.Range (-0.2f, 0.2f), -10f);
			yield return null;
		}
		
		Camera.main.transform.position = new Vector3 (0, 0, -10f);
	}
	
	/// <summary>
	/// Sweeps the pool in ten batches of 25 slots, one batch per frame; each active bullet is
	/// deactivated and becomes 100 to 999 points, both shown as a score particle and added to the
	/// player.
	/// </summary>
	IEnumerator ClearBullets()
	{
		for (int j = 0; j < 10; j++) 
		{
			for(int i = 0; i < 25; i++)
			{
				if(bullet[i + j * 25].activeSelf)
				{
					bullet[i + j * 25].SetActive (false);
					int temp_score = Random.Range(100, 1000);
					
					GameObject ts = Instantiate(scoreParticle, bullet[i + j * 25].transform.position, Quaternion.identity) as GameObject;
					ts.GetComponent<score_text_fade>().SetScore(temp_score);
					player.GetComponent<player>().AddScore(temp_score);
				}
			}
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Spreads creation over frames by making one bullet per frame, parked inactive at (-100, -100)
	/// under the BulletHolder object; pooledBullets turns true only after all 250 exist.
	/// </summary>
	IEnumerator PoolBullets()
	{
		for (int i = 0; i < 250; i++) 
		{
			bullet[i] = Instantiate (bulletObject, new Vector3 (-100, -100, 0), Quaternion.identity) as GameObject;
			bullet[i].transform.parent = GameObject.FindGameObjectWithTag("BulletHolder").transform;
			bullet[i].SetActive (false);
			yield return null;
		}
		
		pooledBullets = true;
	}
	
	/// <summary>
	/// Each pass fades text and background in at 1.5 alpha per second, about two thirds of a
	/// second. Space or Return then fades the text out, swaps in the next line and fades it back
	/// in. After the second advance, the text and background fade out while the main camera's audio
	/// pitch creeps up toward about 1.1. Clearing showDialogue then lets the attacks begin.
	/// </summary>
	IEnumerator Dialogue()
	{
		while (showDialogue) 
		{
			while(dialogueText.color.a < 1f)
			{
				dialogueText.color += new Color(0f, 0f, 0f, 1.5f * Time.deltaTime);
				dialogueBackground.GetComponent<SpriteRenderer>().color += new Color(0f, 0f, 0f, 1.5f * Time.deltaTime);
				yield return null;
			}
			// Key presses are polled once per loop pass, and each pass ends with a yield, so one
			// press is read per frame.
			if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
			{
				while(dialogueText.color.a > 0f)
				{
					dialogueText.color -= new Color(0f, 0f, 0f, 1.5f * Time.deltaTime);
					yield return null;
				}
				dialogueCounter++;
				switch(dialogueCounter)
				{
				case 1:
					dialogueText.text = "We just need a way\nto establish contact.";
					break;
				case 2:
					dialogueText.text = "".ToString();
					break;
				}
				
				while(dialogueText.color.a < 1f)
				{
					dialogueText.color += new Color(0f, 0f, 0f, 1.5f * Time.deltaTime);
					yield return null;
				}
			}
			if(dialogueCounter == 2)
			{
				while(dialogueText.color.a > 0f)
				{
					dialogueText.color -= new Color(0f, 0f, 0f, 1.5f * Time.deltaTime);
					dialogueBackground.GetComponent<SpriteRenderer>().color -= new Color(0f, 0f, 0f, 1.5f * Time.deltaTime);
					
					if(Camera.main.GetComponent<AudioSource>().pitch < 1.1f)
					{
						Camera.main.GetComponent<AudioSource>().pitch += 0.1f * Time.deltaTime;
					}
					yield return null;
				}
				showDialogue = false;
			}
			yield return null;
		}
	}
}
