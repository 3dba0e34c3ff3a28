/*
 * Runs one pooled enemy ship that sinks 2.5 units and sprays curving aimed bullets for 20 volleys.
 * It then rises while its leftover bullets slow, shrink and vanish. Start fills a 200-bullet pool
 * one bullet per frame. Update drives a phase switch only after the pool is full, because both
 * phases walk every slot. Reaching y > 8 marks the ship dead, and it is deactivated three seconds
 * later. OnTriggerEnter2D handles player hits, and Reset uses phase -1 to make Update pick a fresh
 * stopping point.
 */
using UnityEngine;
using System.Collections;

public class enemy_ship_five : MonoBehaviour {
	
	public GameObject bulletObject;
	public GameObject explosion;
	public GameObject laserShooter;
	GameObject[] bullet;
	public GameObject[] hit;
	public GameObject[] powerUp;
	int bulletCount;
	Transform myTransform;
	/// <summary>
	/// Fixed at 15 in Start and Reset; difficulty does not change it.
	/// </summary>
	int health;
	/// <summary>
	/// 0 is the attack phase and 1 is the retreat phase. -1 is set by Reset, and Update turns it
	/// into 0 after setting movePos.
	/// </summary>
	int phase;
	int loopCount;
	Vector3 movePos;
	float shootTimer;
	bool isDead, pooledBullets;
	float deathCounter;
	
	int gameDifficulty;
	
	GameObject player;
	
	public AudioSource deathSound;
	public AudioSource shootSound;
	public AudioSource laserSound;
	public AudioClip playerShootHit;
	AudioSource playerShootHitSource;
	
	public GameObject powerParticle;
	public GameObject shootParticle;
	public GameObject scoreParticle;
	int temp_score;
	
	// Use this for initialization
	void Start () {
		myTransform = gameObject.transform;
		pooledBullets = false;
		
		playerShootHitSource = gameObject.AddComponent<AudioSource>();
		playerShootHitSource.clip = playerShootHit;
		
		bullet = new GameObject [200];
		bulletCount = 0;
		StartCoroutine("PoolBullets");
		
		phase = 0;
		shootTimer = 0;
		loopCount = 0;
		
		health = 15;
		
		player = GameObject.FindGameObjectWithTag("Player");
		
		movePos = new Vector3(myTransform.position.x, myTransform.position.y - 2.5f, 0.0f);
		
		isDead = false;
		deathCounter = 3.0f;
		gameDifficulty = GameObject.FindGameObjectWithTag("LevelSwitcher").GetComponent<game_difficulty>().GetDifficulty();
	}
	
	// Update is called once per frame
	void Update () {
		if(!isDead && pooledBullets){
			// A ship taken again from the pool stops 2.5 units below the spot the level has just
			// moved it to.
			if(phase == -1){
				movePos = new Vector3(myTransform.position.x, myTransform.position.y - 2.5f, 0.0f);
				phase = 0;
			}
			shootTimer -= Time.deltaTime;
			// Factor 0.5 * deltaTime moves at half the rate of a plain deltaTime Lerp, so the ship
			// approaches movePos more slowly.
			myTransform.position = Vector3.Lerp(myTransform.position, movePos, 0.5f * Time.deltaTime);
			
			// The retreat target y of 8.1 lies above this line, so leaving the screen counts as
			// death and starts deathCounter.
			if(myTransform.position.y > 8){
				isDead = true;
			}
			
			switch(phase){
				case 0:	
					if(shootTimer <= 0){
						// Difficulties 0 and 1 fire the same four bullets per volley; difficulty 2
						// adds a third speed, for six.
						if(gameDifficulty == 0){
							for(int i = 0; i < 2; i++){
								// i picks bullet type 0 or 4, which the loop below curves in
								// opposite phase; every bullet starts aimed straight at the
								// player.
								SetBullet(myTransform.position, RotateToPlayer(), 2f, 0 + (i * 4));
								SetBullet(myTransform.position, RotateToPlayer(), 2.5f, 0 + (i * 4));
							}
						}
						
						if(gameDifficulty == 1){
							for(int i = 0; i < 2; i++){
								SetBullet(myTransform.position, RotateToPlayer(), 2f, 0 + (i * 4));
								SetBullet(myTransform.position, RotateToPlayer(), 2.5f, 0 + (i * 4));
							}
						}
						
						if(gameDifficulty == 2){
							for(int i = 0; i < 2; i++){
								SetBullet(myTransform.position, RotateToPlayer(), 2f, 0 + (i * 4));
								SetBullet(myTransform.position, RotateToPlayer(), 2.5f, 0 + (i * 4));
								SetBullet(myTransform.position, RotateToPlayer(), 3f, 0 + (i * 4));
							}
						}
						
						shootTimer = 0.25f;
						loopCount++;
						
						// After 20 volleys (5 s at 0.25 s each) the ship switches to retreat and
						// heads for a random x from -4 to 3 at y 8.1.
						if(loopCount >= 20){
							phase = 1;
							movePos = new Vector3(Random.Range(-4, 4), 8.1f, 0.0f);
						}
					}
				
					// Turns each active type 0 bullet by sin(Time.time) degrees and each type 4
					// bullet by cos(Time.time) degrees every frame, so the two types sweep in
					// offset arcs.
					for(int i = 0; i < 200; i++){
						if(bullet[i].activeSelf){
							if(bullet[i].GetComponent<bullet>().GetBulletType() == 0){
								bullet[i].transform.localEulerAngles += new Vector3(0, 0, 1 * Mathf.Sin(1 * Time.time));
							}
							
							if(bullet[i].GetComponent<bullet>().GetBulletType() == 4){
								bullet[i].transform.localEulerAngles += new Vector3(0, 0, 1 * Mathf.Cos(1 * Time.time));
							}
						}
					}
				break;
				
				case 1:
					// No bullets are fired here; the timer only ticks once per second.
					if(shootTimer <= 0){
						shootTimer = 1f;
						loopCount++;
						
						// loopCount is already at least 20 here, so every tick picks a new random
						// x while the ship rises.
						if(loopCount >= 20){
							movePos = new Vector3(Random.Range(-4, 4), 8.1f, 0.0f);
						}
					}
					
					for(int i = 0; i < 200; i++){
						if(bullet[i].activeSelf){
							// Speed drops by 0.5 per second while it is not negative.
							if(bullet[i].GetComponent<bullet>().GetSpeed() >= 0){
								bullet[i].GetComponent<bullet>().AddSpeed(-0.5f * Time.deltaTime);
							}
							
							// Below speed 2 a bullet shrinks by 0.5 per second and is deactivated
							// at scale 0. Example: a bullet at speed 2.5 grows to about 1.1 in the
							// first second, then takes about 2.2 s to vanish.
							if(bullet[i].GetComponent<bullet>().GetSpeed() < 2f){
								if(bullet[i].transform.localScale.x >= 0){
									bullet[i].transform.localScale -= new Vector3(0.5f * Time.deltaTime, 0.5f * Time.deltaTime, 0.0f);
								}
								
								if(bullet[i].transform.localScale.x <= 0){
									bullet[i].SetActive(false);
								}
							}
							
							// Bullets still at speed 2 or more grow by 0.1 per second.
							if(bullet[i].GetComponent<bullet>().GetSpeed() >= 2f){
								bullet[i].transform.localScale += new Vector3(0.1f * Time.deltaTime, 0.1f * Time.deltaTime, 0.0f);
							}
						}
					}
				break;
			}
		}
		
		if(isDead){
			deathCounter -= Time.deltaTime;
		}
		
		// Both death and leaving the screen end here; unlike the y check in some ships, position
		// alone never deactivates it.
		if(deathCounter <= 0){
			gameObject.SetActive(false);
		}
	}
	
	void OnTriggerEnter2D(Collider2D col){
		if(col.gameObject.tag == "PlayerBullet"){
			// x runs from 0 to 9, so only a 9 does damage: one hit in ten.
			int x = Random.Range(0,10);
			
			// Every player bullet that touches the ship is moved away, whether or not it did
			// damage.
			col.transform.position = new Vector3(-3.5f, 5.5f, 0.0f);
			
			if(x > 8){
				health -= col.GetComponent<bullet>().GetDamage();
				playerShootHitSource.Play();
				
				if(health <= 0){
					StopCoroutine("ShakeCamera");
					StartCoroutine("ShakeCamera");
					
					myTransform.FindChild("fireBreath").gameObject.SetActive(false);
					
					int x2 = Random.Range(0,100);
					
					// x2 from 81 to 99 drops a power-up, a 19 in 100 chance.
					if(x2 > 80){
						Instantiate(powerUp[Random.Range(0,3)], myTransform.position, Quaternion.identity);
					}
					
					Instantiate(explosion, myTransform.position, Quaternion.identity);
					for(int i = 0; i < 3; i++){
						Instantiate(powerParticle, myTransform.position + new Vector3(Random.Range(-0.5f,0.5f), Random.Range(-0.5f,0.5f), 0), Quaternion.identity);
					}
					
					gameObject.GetComponent<SpriteRenderer>().enabled = false;
					gameObject.GetComponent<BoxCollider2D>().enabled = false;
					
					// deathSound is an assigned AudioSource, unlike playerShootHitSource, which
					// Start creates.
					deathSound.Play();
					
					AddPlayerScore();
					
					// The object stays active during deathCounter, so sounds and the ShakeCamera
					// coroutine keep running.
					isDead = true;
				}
				
				if(health > 0){
					Instantiate(hit[Random.Range(0,3)], myTransform.position, Quaternion.identity);
				}
			}
		}
	}
	
	public void SetHealth(int amount){
		health = amount;
	}
	
	public void Reset(){
		isDead = false;
		deathCounter = 3.0f;
		// The retreat starts after 20 more volleys, counted from zero.
		loopCount = 0;
		// The level moves the ship after this call, so Update sets movePos from the new spot.
		phase = -1;
		
		gameObject.GetComponent<SpriteRenderer>().enabled = true;
		gameObject.GetComponent<BoxCollider2D>().enabled = true;
		transform.FindChild("fireBreath").gameObject.SetActive(true);
		
		SetHealth(15);
	}
	
	/// <summary>
	/// Returns a z rotation in degrees from the ship toward the player, with 0 straight up, 180
	/// straight down and positive values to the left. Example: ship (0,0), player (-3,-3): atan(1)
	/// gives 45, below gives 135, and left keeps it positive.
	/// </summary>
	float RotateToPlayer(){ 
		
		float x1 = player.transform.position.x;
		float y1 = player.transform.position.y;
		
		float x2 = myTransform.position.x;
		float y2 = myTransform.position.y;
		
		//3rd
		float x3 = player.transform.position.x;
		float y3 = myTransform.position.y;
		
		float bc = Mathf.Sqrt(Mathf.Pow(x3-x1, 2) + Mathf.Pow(y3-y1, 2));
		float ab = Mathf.Sqrt(Mathf.Pow(x3-x2, 2) + Mathf.Pow(y3-y2, 2));
		
		float val = Mathf.Atan(ab/bc);
		
		val *=180f;
		val /=3.1415f;
		
		if(y1 < y2){
			val = 180 - val;
		}
		
		if(x1 > x2){
			val *=-1.0f;
		}
		
		return val;
	}
	
	void AddPlayerScore(){
		temp_score = Random.Range(100, 300);
		
		player.GetComponent<player>().AddScore(temp_score);
		GameObject resultParticle = Instantiate(scoreParticle, myTransform.position, Quaternion.identity) as GameObject;
		
		resultParticle.GetComponent<score_text_fade>().SetScore(temp_score);
	}
	
	void SetBullet(Vector3 pos, float rot, float speed, int type){
		// Ring over the 200 slots; the counter advances before use, so the first shot takes slot 1
		// and the oldest slot is reused even while active.
		bulletCount++;
		if(bulletCount > 199){
			bulletCount = 0;
		}

		bullet[bulletCount].SetActive(true);
		bullet[bulletCount].transform.position = pos;
		bullet[bulletCount].transform.localEulerAngles = new Vector3(0, 0, rot);
		bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
		bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
		bullet[bulletCount].transform.localScale = new Vector3(1,1,1);
	}
	
	void SetBullet(Vector3 pos, float rot, float speed, int type, Vector3 scale){
		bulletCount++;
		if(bulletCount > 199){
			bulletCount = 0;
		}

		bullet[bulletCount].SetActive(true);
		bullet[bulletCount].transform.position = pos;
		bullet[bulletCount].transform.localEulerAngles = new Vector3(0, 0, rot);
		bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
		bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
		bullet[bulletCount].transform.localScale = scale;
	}
	
	IEnumerator ShakeCamera(){
		// The camera jitters within 0.1 units for 15 frames, then returns to (0,0,-10).
		for(int i = 0; i < 15; i++){
			Camera.main.transform.position = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), -10);
			yield return null;
		}
		
		Camera.main.transform.position = new Vector3(0,0,-10);
	}
	
	IEnumerator PoolBullets(){
		// Each bullet is parked at (-100,-100) under BulletHolder and deactivated; pooledBullets
		// turns true only after all 200 exist.
		for(int i = 0; i < 200; i++){
			bullet[i] = Instantiate(bulletObject, new Vector3(-100f, -100f, 0f), Quaternion.identity) as GameObject;
			bullet[i].transform.parent = GameObject.FindGameObjectWithTag("BulletHolder").transform;
			bullet[i].SetActive(false);
			yield return null;
		}
		pooledBullets = true;
	}
}
