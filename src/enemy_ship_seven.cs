/*
 * Runs a boss ship that drifts toward a target point and fires volleys set by difficulty. Its
 * bullets speed up, burst into side shots and then turn toward the player, and after enough
 * volleys the ship flies upward out of its attack range. Start builds a 200-slot bullet array that
 * the PoolBullets coroutine fills over 40 frames, and until then Update neither moves the ship nor
 * counts down the shot timer. SetBullet hands out those slots in a ring. OnTriggerEnter2D applies
 * damage from player bullets and, at zero health, starts a death sequence that Update ends by
 * deactivating the object three seconds later.
 */
using System.Collections;
using UnityEngine;

public class enemy_ship_seven : MonoBehaviour {
	public GameObject bulletObject, explosion, laserShooter;
	/// <summary>
	/// Fixed pool of bullet objects owned by this ship, filled by PoolBullets and reused in order
	/// by SetBullet.
	/// </summary>
	private GameObject[] bullet;
	public GameObject[] hit;
	public GameObject[] powerUp;
	/// <summary>
	/// Index of the last slot SetBullet handed out; it wraps from 199 back to 0.
	/// </summary>
	int bulletCount;
	Transform myTransform;
	/// <summary>
	/// maxHealth is fixed in Start and read only by getHealthPct; SetHealth changes health alone.
	/// </summary>
	float health, maxHealth;
	/// <summary>
	/// phase picks the behaviour in Update: -1 just reset, 0 spraying, 1 leaving, 2 idle. loopCount
	/// counts the volleys fired in phase 0.
	/// </summary>
	int phase, loopCount;
	Vector3 movePos;
	/// <summary>
	/// shootTimer counts down to the next volley; deathCounter is the number of seconds the object
	/// stays active after death.
	/// </summary>
	float shootTimer, deathCounter;
	/// <summary>
	/// pooledBullets becomes true only when PoolBullets has filled every slot; isDead is set by the
	/// killing hit.
	/// </summary>
	bool isDead, pooledBullets;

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

	public GameObject powerParticle, shootParticle, scoreParticle;

	int temp_score;

	// Use this for initialization
	void Start () {
		myTransform = this.gameObject.transform;
		pooledBullets = false;

		// Each clip gets its own AudioSource, so starting one sound does not stop another.
		playerShootHitSource = this.gameObject.AddComponent<AudioSource>();
		playerShootHitSource.clip = playerShootHit;

		deathSoundSource = this.gameObject.AddComponent<AudioSource>();
		deathSoundSource.clip = deathSound;

		shootSoundSource = this.gameObject.AddComponent<AudioSource>();
		shootSoundSource.clip = shootSound;

		bulletExplosionSource = this.gameObject.AddComponent<AudioSource>();
		bulletExplosionSource.clip = bulletExplosion;

		bullet = new GameObject[200];
		bulletCount = 0;
		// The pool fills over the next 40 frames, not here.
		StartCoroutine("PoolBullets");

		phase = 0;
		shootTimer = 0f;
		loopCount = 0;

		gameDifficulty = GameObject.FindGameObjectWithTag("LevelSwitcher").GetComponent<game_difficulty>().GetDifficulty();
		// Difficulty 0 gives 100 health, 1 gives 150 and 2 gives 200.
		health = maxHealth = 100 + (gameDifficulty * 50);

		player = GameObject.FindGameObjectWithTag("Player");

		// The first target keeps the spawn x and sets y = 3, below the 3.5 limit the attack block
		// needs.
		movePos = new Vector3(myTransform.position.x, 3f, 0f);

		isDead = false;
		deathCounter = 3f;
	}

	// Update is called once per frame
	void Update () {
		if (!isDead && pooledBullets) {
			// A ship taken again from the pool drifts down from the spot the level has just moved
			// it to.
			if (phase == -1) {
				movePos = new Vector3(myTransform.position.x, 3f, 0f);
				phase = 0;
			}
			shootTimer -= Time.deltaTime;
			// Each frame moves only a small fraction of the remaining way, so the ship slows as it
			// nears movePos.
			myTransform.position = Vector3.Slerp(myTransform.position, movePos, 0.5f * Time.deltaTime);
		}

		// The whole attack block only runs while the boss is between y = -4 and y = 3.5. After
		// phase 1 sends it to y = 8, it stops; the death countdown runs wherever it is.
		if (myTransform.position.y < 3.5f) {
			if (myTransform.position.y > -4f) {
				switch (phase) {
					//Spray Bullets
					case 0:
						// shootTimer starts at 0 and the test is strict, so the first volley waits
						// until pooling has ended and the timer has dropped below 0.
						if (shootTimer < 0) {
							// The check comes before firing, so the volley at loopCount 8 still
							// fires (nine in all) and phase 1 runs on the next frame.
							if (loopCount > 7) {
								phase = 1;
							}
							/* EASY */
							if (gameDifficulty == 0) {
							// Each spread sets four type 0 bullets on one heading with speeds 0,
							// 1, 2 and 3, so they leave in a line and split at different times.
							// Heading 180 is the angle RotateToPoint gives for a point straight
							// below.
							for (int j = 0; j < 4; j++) {
									SetBullet(myTransform.position, 180, 0f + (j * 1f), 0);
								}
							}

							/* NORMAL */
							if (gameDifficulty == 1) {
							// Normal uses the two side headings, ±90, for eight bullets in all;
							// hard adds 180 for twelve.
							for (int j = 0; j < 4; j++) {
									SetBullet(myTransform.position, 90, 0f + (j * 1f), 0);
							}
							for (int j = 0; j < 4; j++) {
								SetBullet(myTransform.position, -90, 0f + (j * 1f), 0);
							}
							}

							/* HARD */
							if (gameDifficulty == 2) {
								for (int j = 0; j < 4; j++) {
									SetBullet(myTransform.position, -90, 0f + (j * 1f), 0);
								}
								for (int j = 0; j < 4; j++) {
									SetBullet(myTransform.position, 180, 0f + (j * 1f), 0);
								}
								for (int j = 0; j < 4; j++) {
									SetBullet(myTransform.position, 90, 0f + (j * 1f), 0);
								}
								
							}

							// A new target is picked every other volley (loopCount 0, 2, 4 and so
							// on), inside x -3..3 and y 0..2.75, which keeps the ship below the
							// 3.5 limit.
							if (loopCount % 2 == 0) {
								movePos = new Vector3(Random.Range(-3f, 3f), Random.Range(0f, 2.75f), 0f);
							}

							Instantiate(shootParticle, myTransform.position, Quaternion.identity);
							shootSoundSource.Play();
							loopCount++;
							shootTimer = 2f;
						}

						// Runs every frame in phase 0 over all 200 slots. Bullets set during the
						// loop can land in later slots and get their first update in this same
						// frame.
						for (int j = 0; j < 200; j++) {
							if (bullet[j].activeSelf) {
								/* MAKE BULLETS
								 * FLY EVERYWHERE
								 */
								if (bullet[j].GetComponent<bullet>().GetBulletType() == 0) {
									// Speed grows by 0.1 per frame, not per second. A bullet set
									// at speed 0 reaches 5 after about 50 frames, and one set at 3
									// after about 20.
									bullet[j].GetComponent<bullet>().AddSpeed(0.1f);
									if (bullet[j].GetComponent<bullet>().GetSpeed() >= 5) {
										// The parent becomes four type 6 bullets, two at +90 and
										// two at -90 from its own heading, with speeds 1 and 2,
										// and then goes back to the pool.
										for (int k = 0; k < 2; k++) {
											SetBullet(bullet[j].transform.position, bullet[j].transform.localEulerAngles.z + 90f, 1f + (k * 1f), 6);
										}
										for (int k = 0; k < 2; k++) {
											SetBullet(bullet[j].transform.position, bullet[j].transform.localEulerAngles.z - 90f, 1f + (k * 1f), 6);
										}
										bullet[j].SetActive(false);
										Instantiate(explosion, bullet[j].transform.position, Quaternion.identity);
										bulletExplosionSource.Play();
									}
								}

								/* ROTATE BULLETS TOWARDS PLAYER */
								if (bullet[j].GetComponent<bullet>().GetBulletType() == 6) {
									// A scale x of exactly 1 marks a type 6 bullet that has not
									// aimed yet. The four-argument SetBullet sets that scale, and
									// the shrink to 0.9 below makes each bullet aim only once.
									if (bullet[j].transform.localScale.x == 1f) {
										bullet[j].GetComponent<bullet>().AddSpeed(0.1f);
										if (bullet[j].GetComponent<bullet>().GetSpeed() >= 5) {
											// This is the heading from the bullet to the player at
											// this moment. A speed 1 bullet aims after about 40
											// frames and a speed 2 bullet after about 30.
											bullet[j].transform.localEulerAngles = new Vector3(0f, 0f, RotateToPoint(player.transform.position, bullet[j].transform.position));
											bullet[j].transform.localScale = new Vector3(0.9f, 0.9f, 1);
											Instantiate(shootParticle, bullet[j].transform.position, Quaternion.identity);
											shootSoundSource.Play();
										}
									}
								}
							}
						}
						
						break;

					case 1:
						// Random.Range with int arguments returns a whole number from -4 to 3.
						movePos = new Vector3(Random.Range(-4, 4), 8f, 0f);
						phase = 2;
						break;

					case 2:
						break;

					default:
						break;
				}
			}
		}

		if (isDead) {
			// The countdown starts only after death, so deathCounter stays at 3 until then.
			deathCounter -= Time.deltaTime;
		}
		if (deathCounter <= 0) {
			// Deactivating the object stops Update and this object's coroutines; Reset restores
			// the death fields if the ship is reused.
			this.gameObject.SetActive(false);
		}
	}

	void OnTriggerEnter2D(Collider2D col) {
		if (col.gameObject.tag == "PlayerBullet") {
			// Random.Range(0, 10) returns 0..9 and only 9 passes, so one player bullet in ten
			// deals damage. Every bullet is moved to a fixed spot either way.
			int randChance = Random.Range(0, 10);
			col.transform.position = new Vector3(-3.5f, 5.5f, 0f);
			if (randChance > 8) {
				health -= col.GetComponent<bullet>().GetDamage();
				playerShootHitSource.Play();
				if (health <= 0) {
					// Stopping first restarts the shake from its first frame if a shake is already
					// running.
					StopCoroutine("ShakeCamera");
					StartCoroutine("ShakeCamera");

					int randChance2 = Random.Range(0, 100);
					// Values 81..99 pass, so a power-up drops 19 times in 100, picked from the
					// first three powerUp entries.
					if (randChance2 > 80) {	
						Instantiate(powerUp[Random.Range(0, 3)], myTransform.position, Quaternion.identity);
					}

					Instantiate(explosion, myTransform.position, Quaternion.identity);
					for (int i = 0; i < 3; i++) {
						Instantiate(powerParticle, myTransform.position + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), 0f), Quaternion.identity);
					}
					// Only the sprite and collider are turned off, which blocks further hits while
					// Update keeps running the death countdown.
					this.gameObject.GetComponent<SpriteRenderer>().enabled = false;
					this.gameObject.GetComponent<BoxCollider2D>().enabled = false;
					deathSoundSource.Play();
					AddPlayerScore();
					isDead = true;
				}
				if (health > 0) {
					// Reached only when the ship survives the hit; the effect is picked from the
					// first three hit entries.
					Instantiate(hit[Random.Range(0, 3)], myTransform.position, Quaternion.identity);
				}
			}
		}
	}

	public void SetHealth(int amount) {
		health = amount;
	}

	/// <summary>
	/// Brings a defeated ship back with 5 health. maxHealth and shootTimer keep their current
	/// values.
	/// </summary>
	public void Reset() {
		isDead = false;
		deathCounter = 3f;
		loopCount = 0;
		// The level moves the ship after this call, so Update sets movePos from the new spot.
		phase = -1;
		this.gameObject.GetComponent<SpriteRenderer>().enabled = true;
		this.gameObject.GetComponent<BoxCollider2D>().enabled = true;
		SetHealth(5);
	}

	/// <summary>
	/// Returns the z angle in degrees from this ship to the player: 0 with the player straight
	/// above, 180 straight below, positive to the left and negative to the right. With the player 1
	/// right and 1 below, atan(1) gives 45, being below makes it 135, and being right makes it
	/// -135.
	/// </summary>
	float RotateToPlayer() {
		float newx2 = player.transform.position.x;
		float newy2 = player.transform.position.y;
		float newx1, newx1prime;
		newx1 = myTransform.position.x;
		float newy1 = myTransform.position.y;
		newx1prime = player.transform.position.x;
		float newy1prime = myTransform.position.y;

		// The corner point takes the player's x and the ship's y, so hyp works out to the vertical
		// gap and opp to the horizontal gap.
		float hyp = Mathf.Sqrt(Mathf.Pow(newx1prime - newx2, 2) + Mathf.Pow(newy1prime - newy2, 2));
		float opp = Mathf.Sqrt(Mathf.Pow(newx1prime - newx1, 2) + Mathf.Pow(newy1prime - newy1, 2));

		// With equal y the ratio is infinite and atan gives 90; if the two points coincide the
		// ratio is 0/0 and the result is NaN. Multiplying by 180 and dividing by 3.1415 converts
		// radians to degrees.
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
	/// Same computation with pos_1 as the target and pos_2 as the origin, so it returns the heading
	/// from pos_2 toward pos_1.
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
		// For example, 75 of 150 gives 50.
		return (health / maxHealth) * 100;
	}

	void AddPlayerScore() {
		// The int overload excludes the upper bound, giving 100..299; the same value goes to the
		// player's score and to the popup.
		temp_score = Random.Range(100, 300);
		player.GetComponent<player>().AddScore(temp_score);
		GameObject p = Instantiate(scoreParticle, myTransform.position, Quaternion.identity) as GameObject;
		p.GetComponent<score_text_fade>().SetScore(temp_score);
	}

	void SetBullet(Vector3 pos, float rot, float speed, int type) {
		// The index moves before use, so the first shot takes slot 1 and slot 0 is first used
		// after the wrap. A slot is reused whether or not its bullet is still active, so past 200
		// live shots the oldest one is moved.
		bulletCount++;
		if (bulletCount > 199) {
			bulletCount = 0;
		}
		bullet[bulletCount].SetActive(true);
		bullet[bulletCount].transform.position = pos;
		bullet[bulletCount].transform.localEulerAngles = new Vector3(0f, 0f, rot);
		bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
		bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
		// Resetting the scale to 1 is what marks a fresh type 6 bullet for the aiming step in
		// Update.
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
		// A type 6 bullet set here with a scale x other than 1 never takes the aiming step.
		bullet[bulletCount].transform.localScale = scale;
	}

	IEnumerator ShakeCamera() {
		// Gives 25 frames of random offset within ±0.1 on x and y, then snaps the camera back to
		// (0, 0, -10).
		for (int i = 0; i < 25; i++) {
			Camera.main.transform.position = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), -10f);
			yield return null;
		}
		Camera.main.transform.position = new Vector3(0f, 0f, -10f);
		yield break;
	}

	IEnumerator PoolBullets() {
		// Creates 5 bullets per frame over 40 frames, 200 in all to match the array; the index i +
		// j * 5 fills the slots in order.
		for (int j = 0; j < 40; j++) {
			for (int i = 0; i < 5; i++) {
				bullet[i + (j * 5)] = (GameObject)Instantiate(bulletObject, new Vector3(-100f, -100f, 0f), Quaternion.identity);
				// Each bullet is parented under the BulletHolder-tagged object, which is looked up
				// again for every bullet, and starts inactive at (-100, -100).
				bullet[i + (j * 5)].transform.parent = GameObject.FindGameObjectWithTag("BulletHolder").transform;
				bullet[i + (j * 5)].SetActive(false);
			}
			yield return null;
		}
		pooledBullets = true;
		yield break;
	}
}
