/*
 * Runs a boss ship that eases toward y = 2.5 and switches between two attacks: bursts of randomly
 * sized bullets in random directions, and fans of stretched bullets aimed at the player. Start
 * builds a 200-slot bullet array that PoolBullets fills one bullet per frame. Until that ends, and
 * after death, Update neither moves the ship nor attacks. SetBullet hands out pool slots in a
 * ring. OnTriggerEnter2D applies player bullet damage; on the killing hit it turns every active
 * MonsterBullet-tagged object away from the ship before the three-second countdown that Update
 * ends by deactivating the object.
 */
using System.Collections;
using UnityEngine;

public class enemy_ship_six : MonoBehaviour {
	public GameObject bulletObject, explosion, laserShooter;
	private GameObject[] bullet;
	public GameObject[] hit;
	public GameObject[] powerUp;
	int bulletCount;
	Transform myTransform;
	/// <summary>
	/// maxHealth is 250 at every difficulty; getHealthPct divides by it to decide when phase 2
	/// begins.
	/// </summary>
	float health, maxHealth;
	/// <summary>
	/// phase 0 fires all-direction bursts, phase 1 fires aimed fans and phase 2 is the low-health
	/// loop; loopCount counts volleys within the current phase.
	/// </summary>
	int phase, loopCount;
	Vector3 movePos;
	float shootTimer, deathCounter;
	bool isDead, pooledBullets;

	int gameDifficulty;
	GameObject player;

	public AudioClip playerShootHit;
	public AudioClip deathSound;
	public AudioClip shootSound;
	
	AudioSource playerShootHitSource;
	AudioSource deathSoundSource;
	AudioSource shootSoundSource;

	public GameObject powerParticle, shootParticle, scoreParticle;

	int temp_score;

	// Use this for initialization
	void Start () {
		myTransform = this.gameObject.transform;
		pooledBullets = false;

		playerShootHitSource = this.gameObject.AddComponent<AudioSource>();
		playerShootHitSource.clip = playerShootHit;

		deathSoundSource = this.gameObject.AddComponent<AudioSource>();
		deathSoundSource.clip = deathSound;

		shootSoundSource = this.gameObject.AddComponent<AudioSource>();
		shootSoundSource.clip = shootSound;

		bullet = new GameObject[200];
		bulletCount = 0;
		StartCoroutine("PoolBullets");

		phase = 0;
		shootTimer = 0f;
		loopCount = 0;
		health = maxHealth = 250;

		player = GameObject.FindGameObjectWithTag("Player");

		// The target keeps the spawn x; attacks begin only once the ship is below y = 3.
		movePos = new Vector3(myTransform.position.x, 2.5f, 0f);

		isDead = false;
		deathCounter = 3f;
		gameDifficulty = GameObject.FindGameObjectWithTag("LevelSwitcher").GetComponent<game_difficulty>().GetDifficulty();
	}
	
	// Update is called once per frame
	void Update () {
		if (!isDead && pooledBullets) {
			shootTimer -= Time.deltaTime;
			// Each frame covers 0.5 * deltaTime of the remaining gap, about 0.8% at 60 frames per
			// second, so the ship slows as it nears y = 2.5 and never quite arrives.
			myTransform.position = Vector3.Lerp(myTransform.position, movePos, 0.5f * Time.deltaTime);

			if (myTransform.position.y < 3f) {
				switch (phase) {
					//Throw All Compass Bullets
					case 0:
						// shootTimer starts at 0, so the first burst comes on the first frame
						// after pooling with the ship below y = 3.
						if (shootTimer <= 0) {
						//Needle Bullets
							for (int i = 0; i < 5; i++) {
								// One size serves both x and y, so each bullet keeps its
								// proportions.
								float size = Random.Range(0.5f, 2f);
								// The int overload gives whole degrees 0..358, and the speed is a
								// float in 3..5. Bullets start 0.5 below the ship's centre.
								SetBullet(myTransform.position + new Vector3(0f, -0.5f, 0f), Random.Range(0, 359), Random.Range(3f, 5f), 6, new Vector3(size, size, 1));
							}

							Instantiate(shootParticle, myTransform.position + new Vector3(0f, -0.5f, 0f), Quaternion.identity);
							shootTimer = 0.1f;
							shootSoundSource.Play();
							loopCount++;
						}

						// After 11 bursts 0.1 s apart, loopCount reaches 11 and the phase moves to
						// 1 with the counter cleared.
						if (loopCount > 10) {
							loopCount = 0;
							phase++;
						}
						break;

					//Scatter Shots
					case 1:
						if (shootTimer <= 0) {
							for (int i = 0; i < 5; i++) {
								// Five bullets go out at -40, -20, 0, +20 and +40 degrees around
								// the heading to the player, which is recomputed for each bullet.
								SetBullet(myTransform.position + new Vector3(0f, -0.5f, 0f), RotateToPlayer() - 40 + (i * 20), 5, 13, new Vector3(0.75f, 2.5f, 1f));
							}
							// Fans come every 0.05 s, and after 11 the boss returns to phase 0, so
							// the two attacks alternate.
							shootTimer = 0.05f;
							shootSoundSource.Play();
							loopCount++;

							if (loopCount > 10) {
								loopCount = 0;
								phase--;
							}
							// This check runs after the return to phase 0, so it takes precedence.
							// Health below 1% of 250, under 2.5, moves the boss to phase 2, and it
							// is tested only here in phase 1.
							if (getHealthPct() < 1) {
								loopCount = 0;
								phase = 2;
							}
						}
						break;

					// Phase 2 cycles a 0.1 s timer and a counter that wraps after 11 ticks; no
					// branch here sets bullets and no path leaves this phase.
					case 2:
						if (shootTimer <= 0) {
							if (gameDifficulty == 0) {
								
							}
							if (gameDifficulty == 1) {
								
							}
							if (gameDifficulty == 2) {
								
							}
							shootTimer = 0.1f;
							loopCount++;

							if (loopCount > 10) {
								loopCount = 0;
							}
						}
						break;

					default:
						break;
				}
			}
		}
		
		// This runs outside the alive check, so the countdown goes on after death until the object
		// deactivates at 3 seconds.
		if (isDead) {
			deathCounter -= Time.deltaTime;
		}
		if (deathCounter <= 0) {
			this.gameObject.SetActive(false);
		}
	}

	void OnTriggerEnter2D(Collider2D col) {
		if (col.gameObject.tag == "PlayerBullet") {
			// Random.Range(0, 10) gives 0..9 and values above 2 pass, so 7 hits in 10 deal damage;
			// every bullet is moved to a fixed spot either way.
			int randChance = Random.Range(0, 10);
			col.transform.position = new Vector3(-3.5f, 5.5f, 0f);
			if (randChance > 2) {
				health -= col.GetComponent<bullet>().GetDamage();
				playerShootHitSource.Play();
				if (health <= 0) {
					StopCoroutine("ShakeCamera");
					StartCoroutine("ShakeCamera");

					// FindGameObjectsWithTag returns only active objects, so inactive pooled
					// bullets are left alone, and any active object with this tag is turned,
					// whichever ship set it.
					GameObject[] monster_bullets = GameObject.FindGameObjectsWithTag("MonsterBullet");
					/* CHANGE EXISTING BULLETS
					 * TO ROTATE AWAY FROM
					 * CURRENT POSITION
					 */
					for (int i = 0; i < monster_bullets.Length; i++) {
						// Each bullet is turned to the heading from the boss to it, away from the boss.
						monster_bullets[i].transform.localEulerAngles = new Vector3(0f, 0f, RotateToPoint(monster_bullets[i].transform.position, myTransform.position));
					}

					int randChance2 = Random.Range(0, 100);
					// Values 81..99 pass, a 19 in 100 chance of one of the first three power-ups.
					if (randChance2 > 80) {	
						Instantiate(powerUp[Random.Range(0, 3)], myTransform.position, Quaternion.identity);
					}

					Instantiate(explosion, myTransform.position, Quaternion.identity);
					for (int i = 0; i < 3; i++) {
						Instantiate(powerParticle, myTransform.position + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), 0f), Quaternion.identity);
					}
					// Only the sprite and collider are turned off, which blocks further hits while
					// the death countdown in Update keeps running.
					this.gameObject.GetComponent<SpriteRenderer>().enabled = false;
					this.gameObject.GetComponent<BoxCollider2D>().enabled = false;
					deathSoundSource.Play();
					AddPlayerScore();
					isDead = true;
				}
				// This is skipped on the killing hit, since health is then at or below 0.
				if (health > 0) {
					Instantiate(hit[Random.Range(0, 3)], myTransform.position, Quaternion.identity);
				}
			}
		}
	}

	public void SetHealth(int amount) {
		health = amount;
	}

	/// <summary>
	/// Brings the ship back with 5 health; phase, loopCount, shootTimer and movePos keep their
	/// earlier values.
	/// </summary>
	public void Reset() {
		isDead = false;
		deathCounter = 3f;
		this.gameObject.GetComponent<SpriteRenderer>().enabled = true;
		this.gameObject.GetComponent<BoxCollider2D>().enabled = true;
		SetHealth(5);
	}

	/// <summary>
	/// Uses the same angle rule as RotateToPoint, with the player as target and this ship as
	/// origin: 0 is straight up, 180 straight down, and negative values point right.
	/// </summary>
	float RotateToPlayer() {
		float newx2 = player.transform.position.x;
		float newy2 = player.transform.position.y;
		float newx1, newx1prime;
		newx1 = myTransform.position.x;
		float newy1 = myTransform.position.y;
		newx1prime = player.transform.position.x;
		float newy1prime = myTransform.position.y;

		float hyp = Mathf.Sqrt(Mathf.Pow(newx1prime - newx2, 2) + Mathf.Pow(newy1prime - newy2, 2));
		float opp = Mathf.Sqrt(Mathf.Pow(newx1prime - newx1, 2) + Mathf.Pow(newy1prime - newy1, 2));

		float adj = Mathf.Atan(opp / hyp);
		adj *= 180; adj /= 3.1415f;
		if (newy2 < newy1) {
			adj = 180 - adj;
		}
		if (newx2 > newx1) {
			adj *= -1;
		}

		return adj;
	}

	/// <summary>
	/// Returns the heading in degrees from pos_2 toward pos_1. The horizontal gap over the vertical
	/// gap goes through atan; the angle becomes 180 minus itself when pos_1 is below and is negated
	/// when pos_1 is to the right. For example, pos_1 two units left and level gives 2/0, atan 90,
	/// so +90; points that coincide give NaN.
	/// </summary>
	float RotateToPoint(Vector3 pos_1, Vector3 pos_2) {
		float newx2 = pos_1.x;
		float newy2 = pos_1.y;
		float newx1, newx1prime;
		newx1 = pos_2.x;
		float newy1 = pos_2.y;
		newx1prime = pos_1.x;
		float newy1prime = pos_2.y;

		float hyp = Mathf.Sqrt(Mathf.Pow(newx1prime - newx2, 2) + Mathf.Pow(newy1prime - newy2, 2));
		float opp = Mathf.Sqrt(Mathf.Pow(newx1prime - newx1, 2) + Mathf.Pow(newy1prime - newy1, 2));

		float adj = Mathf.Atan(opp / hyp);
		adj *= 180; adj /= 3.1415f;
		if (newy2 < newy1) {
			adj = 180 - adj;
		}
		if (newx2 > newx1) {
			adj *= -1;
		}

		return adj;
	}

	float getHealthPct() {
		// In this file it only decides the switch to phase 2: with a maximum of 250, health 2
		// gives 0.8.
		return (health / maxHealth) * 100;
	}

	void AddPlayerScore() {
		// Awards 100..299 points, which go to the player and are shown on the popup.
		temp_score = Random.Range(100, 300);
		player.GetComponent<player>().AddScore(temp_score);
		GameObject p = Instantiate(scoreParticle, myTransform.position, Quaternion.identity) as GameObject;
		p.GetComponent<score_text_fade>().SetScore(temp_score);
	}

	void SetBullet(Vector3 pos, float rot, float speed, int type) {
		// Ring index: slot 1 is handed out first, 199 wraps to 0, and a slot is reused even if its
		// bullet is still active.
		bulletCount++;
		if (bulletCount > 199) {
			bulletCount = 0;
		}
		bullet[bulletCount].SetActive(true);
		bullet[bulletCount].transform.position = pos;
		bullet[bulletCount].transform.localEulerAngles = new Vector3(0f, 0f, rot);
		bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
		bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
		bullet[bulletCount].transform.localScale = new Vector3(1f, 1f, 1f);
	}

	void SetBullet(Vector3 pos, float rot, float speed, int type, Vector3 scale) {
		bulletCount++;
		if (bulletCount > 199) {
			bulletCount = 0;
		}
		bullet[bulletCount].SetActive(true);
		bullet[bulletCount].transform.position = pos;
		bullet[bulletCount].transform.localEulerAngles = new Vector3(0f, 0f, rot);
		bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
		bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
		bullet[bulletCount].transform.localScale = scale;
	}

	IEnumerator ShakeCamera() {
		// Gives 25 frames of jitter within ±0.1, then returns the camera to (0, 0, -10).
		for (int i = 0; i < 25; i++) {
			Camera.main.transform.position = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), -10f);
			yield return null;
		}
		Camera.main.transform.position = new Vector3(0f, 0f, -10f);
		yield break;
	}

	IEnumerator PoolBullets() {
		// One bullet is created per frame, so filling the pool takes 200 frames, about 3.3 s at 60
		// fps, before the boss moves or fires.
		for (int i = 0; i < 200; i++) {
			bullet[i] = (GameObject)Instantiate(bulletObject, new Vector3(-100f, -100f, 0f), Quaternion.identity);
			bullet[i].transform.parent = GameObject.FindGameObjectWithTag("BulletHolder").transform;
			bullet[i].SetActive(false);
			yield return null;
		}
		pooledBullets = true;
		yield break;
	}
}
