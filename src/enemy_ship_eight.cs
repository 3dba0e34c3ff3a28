/*
 * Runs one pooled enemy ship that drops 3 units from where it appears, fires aimed fans of bullets
 * from its own 200-bullet pool, and climbs away after ten volleys. Start creates the audio sources
 * and scales health by difficulty, then PoolBullets fills the pool one bullet per frame. Update
 * moves the ship and counts down its shot timer only after the pool is full. Each volley gets its
 * aim from RotateToPoint and its bullets from SetBullet, which hands out pool slots in a ring.
 * OnTriggerEnter2D applies player hits and, on death, hides the ship and starts a three-second
 * countdown to deactivation.
 */
using UnityEngine;
using System.Collections;

public class enemy_ship_eight : MonoBehaviour {
	
	public GameObject bulletObject;
	public GameObject explosion;
	public GameObject shockWave;
	/// <summary>
	/// Slots are handed out in a ring by SetBullet, so shot 201 reuses the oldest slot whether or
	/// not that bullet is still active.
	/// </summary>
	GameObject[] bullet;
	public GameObject[] hit;
	public GameObject[] powerUp;
	int bulletCount;
	Transform myTransform;
	float health, maxHealth;
	/// <summary>
	/// Counts volleys since the ship arrived; Reset sets it to -1 so Update recomputes movePos
	/// before anything else.
	/// </summary>
	int loopCount;
	Vector3 movePos;
	float shootTimer;
	/// <summary>
	/// pooledBullets stays false until PoolBullets has created all 200 slots, and Update neither
	/// moves the ship nor runs the timer before that.
	/// </summary>
	bool isDead, pooledBullets;
	float deathCounter;

	int gameDifficulty;
	
	GameObject player;
	
	public AudioClip playerShootHit;
	public AudioClip deathSound;
	public AudioClip shootSound;
	public AudioClip bulletExplosion;
	AudioSource playerShootHitSource;
	AudioSource deathSoundSource;
	AudioSource shootSoundSource;
	AudioSource bulletExplosionSource;
	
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
		
		deathSoundSource = gameObject.AddComponent<AudioSource>();
		deathSoundSource.clip = deathSound;
		
		shootSoundSource = gameObject.AddComponent<AudioSource>();
		shootSoundSource.clip = shootSound;
		
		bulletExplosionSource = gameObject.AddComponent<AudioSource>();
		bulletExplosionSource.clip = bulletExplosion;
		
		bullet = new GameObject [200];
		bulletCount = 0;
		StartCoroutine("PoolBullets");
		
		shootTimer = 0;
		loopCount = 0;
		
		gameDifficulty = GameObject.FindGameObjectWithTag("LevelSwitcher").GetComponent<game_difficulty>().GetDifficulty();
		
		// Difficulty 0 gives 100 health and difficulty 2 gives 200.
		health = maxHealth = 100 + (gameDifficulty*50);
		
		player = GameObject.FindGameObjectWithTag("Player");
		
		movePos = new Vector3(myTransform.position.x, myTransform.position.y - 3.0f, 0.0f);
		
		isDead = false;
		deathCounter = 3.0f;
	}
	
	// Update is called once per frame
	void Update () {
		if(!isDead && pooledBullets){
			// A ship taken again from the pool stops 3 units below the spot the level has just
			// moved it to.
			if(loopCount == -1){
				movePos = new Vector3(myTransform.position.x, myTransform.position.y - 3.0f, 0.0f);
				loopCount = 0;
			}
			shootTimer -= Time.deltaTime;
			// Using deltaTime as the Lerp factor covers that fraction of the remaining gap each
			// frame, so the ship eases in and never quite arrives; at 60 fps each frame closes
			// about 1/60 of the gap.
			myTransform.position = Vector3.Lerp(myTransform.position, movePos, Time.deltaTime);
		}
		
		// Shooting only runs while the ship is between y -4 and 3.5; the death countdown runs
		// wherever it is.
		if(myTransform.position.y < 3.5f){
			if(myTransform.position.y > -4.0f){
				// shootTimer starts at 0 and only falls below zero once the countdown above runs,
				// so no volley reaches the still-empty pool.
				if(shootTimer < 0){
					
					if(loopCount < 4){
						Instantiate(shockWave, myTransform.position, Quaternion.identity);
					}
					
					// Each volley fires 20 bullets: five angles at +5, +2.5, 0, -2.5 and -5
					// degrees around the aim, each at speeds 5, 5.33, 5.66 and 5.99.
					for(int i = 0; i < 5; i++){
						for(int j = 0; j < 4; j++){
							SetBullet(myTransform.position, RotateToPoint(player.transform.position, myTransform.position) + (5 - (i*2.5f)), 5f + (j * 0.33f), 7);
						}
					}
					
					// The first three volleys (loopCount 0 to 2) wait 1.5 s; every later volley
					// follows 0.25 s after the previous one.
					if(loopCount < 3){
						shootTimer = 1.5f;
					}else if(loopCount >= 3){
						shootTimer = 0.25f;
					}
					
					loopCount++;
					
					if(loopCount >= 10){
						// The int overload of Random.Range gives x from -4 to 3. The target y of
						// 11 lies past the y > 9 cutoff, so the ship is deactivated on its way up.
						movePos = new Vector2(Random.Range(-4, 4), 11f);
						loopCount = 0;
					}
				}
			}
		}
				
		if(isDead){
			deathCounter -= Time.deltaTime;
		}
				
		// A dead ship waits three seconds; a living one is removed once it climbs past y 9.
		if(deathCounter <= 0 || myTransform.position.y > 9){
			gameObject.SetActive(false);
		}
	}
	
	void OnTriggerEnter2D(Collider2D col){
		if(col.gameObject.tag == "PlayerBullet"){
			// x runs from 0 to 9, so only one player bullet in ten does damage.
			int x = Random.Range(0,10);
			
			// Every player bullet that touches the ship is moved away, whether or not it did
			// damage.
			col.transform.position = new Vector3(-3.5f, 5.5f, 0.0f);
			
			if(x > 8){
				health -= col.GetComponent<bullet>().GetDamage();
				playerShootHitSource.Play();
				
				if(health <= 0){
					// Stopping first restarts the shake instead of running two shakes at once.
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
					
					deathSoundSource.Play();
					
					AddPlayerScore();
					
					// The object stays active during deathCounter, so its AudioSources and the
					// ShakeCamera coroutine keep running.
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
		// The level moves the ship after this call, so Update sets movePos from the new spot.
		loopCount = -1;
		
		gameObject.GetComponent<SpriteRenderer>().enabled = true;
		gameObject.GetComponent<BoxCollider2D>().enabled = true;
		transform.FindChild("fireBreath").gameObject.SetActive(true);
		
		// A reused ship restarts with 5 health, while maxHealth keeps its value from Start.
		SetHealth(5);
	}
	
	/// <summary>
	/// Same angle as RotateToPoint, with the player as the target and the ship as the origin.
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
	
	/// <summary>
	/// Returns a z rotation in degrees from pos_2 toward pos_1, with 0 straight up, 180 straight
	/// down and positive values to the left. Example: origin (0,0), target (3,-3): atan(3/3) gives
	/// 45, the target is below so 180 - 45 = 135, and it is to the right so the result is -135.
	/// </summary>
	float RotateToPoint(Vector3 pos_1, Vector3 pos_2){ 
		
		float x1 = pos_1.x;
		float y1 = pos_1.y;
		
		float x2 = pos_2.x;
		float y2 = pos_2.y;
		
		//3rd
		float x3 = pos_1.x;
		float y3 = pos_2.y;
		
		float bc = Mathf.Sqrt(Mathf.Pow(x3-x1, 2) + Mathf.Pow(y3-y1, 2));
		float ab = Mathf.Sqrt(Mathf.Pow(x3-x2, 2) + Mathf.Pow(y3-y2, 2));
		
		// When both points share a y, bc is 0 and the ratio becomes infinity, so atan gives about
		// 90 degrees.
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
	
	float getHealthPct(){
		// Example: 50 health out of 200 gives 25.
		return (health / maxHealth) * 100;
	}
		
	void AddPlayerScore(){
		// The int overload gives 100 to 299.
		temp_score = Random.Range(100, 300);
		
		player.GetComponent<player>().AddScore(temp_score);
		GameObject resultParticle = Instantiate(scoreParticle, myTransform.position, Quaternion.identity) as GameObject;
		
		resultParticle.GetComponent<score_text_fade>().SetScore(temp_score);
	}
	
	void SetBullet(Vector3 pos, float rot, float speed, int type){
		// The counter is advanced before use, so the first shot takes slot 1 and slot 0 is only
		// used after the wrap.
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
		// The camera jitters within 0.1 units for 25 frames and then returns to the origin at z
		// -10.
		for(int i = 0; i < 25; i++){
			Camera.main.transform.position = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), -10);
			yield return null;
		}
		
		Camera.main.transform.position = new Vector3(0,0,-10);
	}
	
	IEnumerator PoolBullets(){
		// Each bullet is parked at (-100,-100) under the BulletHolder object and deactivated, one
		// per frame.
		for(int i = 0; i < 200; i++){
			bullet[i] = Instantiate(bulletObject, new Vector3(-100f, -100f, 0f), Quaternion.identity) as GameObject;
			bullet[i].transform.parent = GameObject.FindGameObjectWithTag("BulletHolder").transform;
			bullet[i].SetActive(false);
			yield return null;
		}
		pooledBullets = true;
	}
}
