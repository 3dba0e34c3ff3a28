/*
 * Runs a seven-pattern boss fight. Start builds a 300-object bullet pool one object per frame,
 * removes other enemies, sets health from the player's power and starts a dialogue coroutine.
 * Update does nothing until pooling has finished and the dialogue has ended. Each phase fires
 * volleys through SetBullet into a shared 250-slot ring, then rescans those slots and changes
 * bullets by type, x-scale and speed. A phase ends when the health percentage reaches its
 * threshold, and ClearBullets turns the remaining bullets into score. Player bullets entering the
 * trigger lower health, and at zero the death effects run and a timer deactivates the boss.
 */
using UnityEngine;
using System.Collections;

public class boss_four : MonoBehaviour {
	public GameObject bulletObject;
	public GameObject blackHole;
	public GameObject shipExplosion;
	public GameObject shockwave;
	public GameObject invertScreen;
	public GameObject powerParticle;
	public GameObject shootParticle;
	public GameObject scoreParticle;
	public GameObject[] hit;
	public GameObject[] powerUp;

	public AudioClip deathSound;
	public AudioClip shootSound;
	public AudioClip laserSound;
	public AudioClip playerShootHitSound;
	public AudioClip finalDeathExplosionSound;

	private Transform myTransform;

	private int gameDifficulty;
	/// <summary>
	/// Slot last handed out by SetBullet. It is incremented before use and wraps from 249 back to
	/// 0, so the first shot goes to slot 1.
	/// </summary>
	private int bulletCount;
	/// <summary>
	/// Selects the attack pattern in Update. It rises by one at each health threshold, and in
	/// OnTriggerEnter2D the value 6 sharply lowers the chance that a hit counts.
	/// </summary>
	private int phase;
	/// <summary>
	/// Counts volleys fired. Phases 4 to 6 use it with a modulo to decide when to pick a new
	/// movement target.
	/// </summary>
	private int loopCount;

	private float health;
	private float maxHealth;
	private float shootTimer;
	private float moveSpeed;
	/// <summary>
	/// Seconds between the killing hit and the boss deactivating itself. It counts down only while
	/// isDead is set.
	/// </summary>
	private float deathTimer;
	/// <summary>
	/// Angle offset added to ring and spiral volleys in phases 4 to 6, changed after each volley.
	/// It is reset to 0 when phase 6 begins.
	/// </summary>
	private float temp_value;

	/// <summary>
	/// Filled by PoolBullets with 300 objects. SetBullet and every scan touch only indices 0 to
	/// 249.
	/// </summary>
	private GameObject[] bullet;
	private GameObject player;
	private Vector3 movePos;

	private bool isDead;
	/// <summary>
	/// Set only at the end of PoolBullets. Until then Update and collisions are ignored, so no code
	/// indexes pool slots that are still unfilled.
	/// </summary>
	private bool pooledBullets;

	private AudioSource deathSoundSource;
	private AudioSource shootSoundSource;
	private AudioSource laserSoundSource;
	private AudioSource playerShootHitSoundSource;
	private AudioSource finalDeathExplosionSoundSource;

	public GUIText dialogueText;
	public GameObject dialogueBackground;

	/// <summary>
	/// Counts lines already passed in Dialogue. Reaching 2 ends the dialogue.
	/// </summary>
	private int dialogueCounter;

	/// <summary>
	/// While true, both the attack logic in Update and damage from player bullets are blocked.
	/// </summary>
	private bool showDialogue;

	// Use this for initialization
	private void Start() {
		myTransform = gameObject.transform;

		// The difficulty branches below handle the values 0, 1 and 2. Any other value fires
		// nothing in phases 0 to 4 and 6.
		gameDifficulty = GameObject.FindGameObjectWithTag("LevelSwitcher").GetComponent<game_difficulty>().GetDifficulty();

		isDead = false;
		phase = 0;
		loopCount = 0;
		moveSpeed = 2.0f;
		deathTimer = 3.0f;
		temp_value = 0;

		bullet = new GameObject[300];

		// PoolBullets runs until its first yield and then resumes one step per frame, so the pool
		// is complete after about 300 frames. Setting the flag false right after the call is safe
		// because only the coroutine's final step sets it true.
		StartCoroutine("PoolBullets");
		pooledBullets = false;

		bulletCount = 0;

		deathSoundSource = gameObject.AddComponent<AudioSource>();
		shootSoundSource = gameObject.AddComponent<AudioSource>();
		laserSoundSource = gameObject.AddComponent<AudioSource>();
		playerShootHitSoundSource = gameObject.AddComponent<AudioSource>();
		finalDeathExplosionSoundSource = gameObject.AddComponent<AudioSource>();

		dialogueText.text = "We enter into unfamiliar\nterritory!";
		dialogueBackground.transform.position = new Vector3(0.0f, -2.97f, 0.0f);
		dialogueCounter = 0;
		showDialogue = true;

		deathSoundSource.clip = deathSound;
		shootSoundSource.clip = shootSound;
		laserSoundSource.clip = laserSound;
		playerShootHitSoundSource.clip = playerShootHitSound;
		finalDeathExplosionSoundSource.clip = finalDeathExplosionSound;

		movePos = new Vector3(0.0f, 4.0f, 0.0f);

		player = GameObject.FindGameObjectWithTag("Player");

		// Health is power × 60, with a floor of 3000. For example, 80% power gives 4800, and
		// anything under 50% gives 3000. At exactly 50% both formulas give 3000, so maxHealth
		// never falls below 3000 and GetHealthPct never divides by zero.
		if(player.GetComponent<player>().GetPowerPct() < 50.0f) {
			health = maxHealth = 3000.0f;
		}
		else {
			health = maxHealth = player.GetComponent<player>().GetPowerPct()*60;
		}

		// Every object tagged Enemy except the one named "Boss 4" is deactivated and replaced by
		// an explosion.
		GameObject[] tempList = GameObject.FindGameObjectsWithTag("Enemy");

		for(int i = 0; i < tempList.Length; i++) {
			if(tempList[i].name != "Boss 4") {
				tempList[i].SetActive(false);
				Instantiate(shipExplosion, tempList[i].transform.position, Quaternion.identity);
			}
		}

		StartCoroutine("Dialogue");
	}
	
	// Update is called once per frame
	private void Update() {
		if(!isDead && pooledBullets && !showDialogue) {
			// Each frame the boss moves a fraction moveSpeed × deltaTime of the remaining distance
			// toward movePos. At 60 fps and speed 2 that is about 3.3%, so the movement eases out.
			myTransform.position = Vector3.Lerp(myTransform.position, movePos, moveSpeed*Time.deltaTime);

			// shootTimer starts at its default of 0, so the first volley of the fight fires on the
			// first active frame.
			shootTimer -= Time.deltaTime;

			switch(phase) {
			//fan
			case 0:
				if(shootTimer <= 0.0f) {
					if(gameDifficulty == 0) {
						for(int i = 0; i < 5; i++) {
							// Every bullet in this volley spawns at the same point, angle and
							// speed, so they overlap. The scan below spreads them out once they
							// cross y = 2.
							SetBullet(myTransform.position+new Vector3(0.0f, 0.0f, 0.0f), 180.0f, 5.0f, 13, new Vector3(0.5f, 2.0f, 1.0f));
						}
					}

					if(gameDifficulty == 1) {
						for(int i = 0; i < 7; i++) {
							SetBullet(myTransform.position+new Vector3(0.0f, 0.0f, 0.0f), 180.0f, 5.0f, 13, new Vector3(0.5f, 2.0f, 1.0f));
						}
					}

					if(gameDifficulty == 2) {
						for(int i = 0; i < 10; i++) {
							SetBullet(myTransform.position+new Vector3(0.0f, 0.0f, 0.0f), 180.0f, 5.0f, 13, new Vector3(0.5f, 2.0f, 1.0f));
						}
					}

					shootTimer = 1.0f;

					shootSoundSource.Play();

					Instantiate(shootParticle, myTransform.position, Quaternion.identity);

					loopCount++;
				}

				// Each frame this loop walks all 250 slots. Unlike later phases it does not check
				// activeSelf, so inactive slots still carrying these types and scales are changed
				// too.
				for(int i = 0; i < 250; i++) {
					// A type 13 bullet below y = 2 with x-scale 0.5 (as fired above) becomes a
					// type 6 bullet at scale 2 with a random heading and a speed in [-2, 1). The
					// new scale stops it from converting a second time.
					if(bullet[i].GetComponent<bullet>().GetBulletType() == 13) {	
						if(bullet[i].transform.position.y < 2.0f) {
							if(bullet[i].transform.localScale.x == 0.5f) {
								bullet[i].GetComponent<bullet>().SetBulletType(6);
								bullet[i].transform.localEulerAngles = new Vector3(0.0f, 0.0f, Random.Range(0, 360));

								bullet[i].transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
								bullet[i].GetComponent<bullet>().SetSpeed(Random.Range(-2.0f, 1.0f));

								Instantiate(shipExplosion, bullet[i].transform.position, Quaternion.identity);

								deathSoundSource.Play();
							}
						}
					}

					// Type 6 bullets gain 0.05 speed per frame, not per second, so the split
					// timing depends on frame rate. Starting from -2 a bullet passes 4 after about
					// 121 frames. It then splits once: it shrinks to scale 1, and the 5 children
					// it spawns at scale 1 never satisfy the scale-2 test.
					if(bullet[i].GetComponent<bullet>().GetBulletType() == 6) {
						bullet[i].GetComponent<bullet>().AddSpeed(0.05f);

						if(bullet[i].GetComponent<bullet>().GetSpeed() > 4.0f) {
							if(bullet[i].transform.localScale.x == 2.0f) {
								bullet[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
								bullet[i].transform.localEulerAngles = new Vector3(0.0f, 0.0f, Random.Range(0, 360));
								bullet[i].GetComponent<bullet>().SetSpeed(Random.Range(-2.0f, 1.0f));

								for(int j = 0; j < 5; j++) {
									SetBullet(bullet[i].transform.position, Random.Range(0, 360), Random.Range(-2.0f, 1.0f), 6, new Vector3(1.0f, 1.0f, 1.0f));
								}

								Instantiate(shipExplosion, bullet[i].transform.position, Quaternion.identity);

								deathSoundSource.Play();
							}
						}
					}
				}

				// At 85% the boss moves to the next phase. Stopping ClearBullets before starting
				// it makes the sweep begin again from slot 0. Random.Range(0, 3) on ints returns 0
				// to 2, so powerUp needs at least three entries.
				if(GetHealthPct() <= 85.0f) {
					StopCoroutine("ClearBullets");
					StartCoroutine("ClearBullets");
					Instantiate(powerUp[Random.Range(0, 3)], myTransform.position, Quaternion.identity);
					Instantiate(shockwave, myTransform.position, Quaternion.identity);
					phase++;
				}
			break;

			//fan in a fan in a fan
			case 1:
				if(shootTimer <= 0.0f) {
					if(gameDifficulty == 0) {
						for(int i = 0; i < 5; i++) {
							for(int j = 0; j < 2; j++) {
								// j = 0 and 1 give angles 135 and 225, which are two streams 45°
								// to either side of the 180 used in phase 0.
								SetBullet(myTransform.position+new Vector3(0.0f, 0.0f, 0.0f), 135 + j*90, 5.0f, 13, new Vector3(0.5f, 2.0f, 1.0f));
							}
						}
					}

					if(gameDifficulty == 1) {
						for(int i = 0; i < 7; i++) {
							for(int j = 0; j < 2; j++) {
								SetBullet(myTransform.position+new Vector3(0.0f, 0.0f, 0.0f), 135 + j*90, 5.0f, 13, new Vector3(0.5f, 2.0f, 1.0f));
							}
						}
					}

					if(gameDifficulty == 2) {
						for(int i = 0; i < 10; i++) {
							for(int j = 0; j < 2; j++) {
								SetBullet(myTransform.position+new Vector3(0.0f, 0.0f, 0.0f), 135 + j*90, 5.0f, 13, new Vector3(0.5f, 2.0f, 1.0f));
							}
						}
					}

					shootTimer = 1.0f;

					shootSoundSource.Play();

					Instantiate(shootParticle, myTransform.position, Quaternion.identity);

					loopCount++;
				}

				for(int i = 0; i < 250; i++) {
					if(bullet[i].activeSelf && bullet[i].GetComponent<bullet>().GetBulletType() == 13) {
						if(bullet[i].transform.position.y < 2.0f) {
							if(bullet[i].transform.localScale.x == 0.5f) {
								bullet[i].GetComponent<bullet>().SetBulletType(6);
								bullet[i].transform.localEulerAngles = new Vector3(0.0f, 0.0f, Random.Range(0, 360));

								bullet[i].transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
								bullet[i].GetComponent<bullet>().SetSpeed(Random.Range(-2.0f, 1.0f));

								Instantiate(shipExplosion, bullet[i].transform.position, Quaternion.identity);

								deathSoundSource.Play();
							}
						}
					}

					if(bullet[i].activeSelf && bullet[i].GetComponent<bullet>().GetBulletType() == 6) {
						bullet[i].GetComponent<bullet>().AddSpeed(0.05f);

						// This phase splits at speed 5 rather than 4 and spawns 3 children. From
						// -2 at 0.05 per frame that takes about 141 frames.
						if(bullet[i].GetComponent<bullet>().GetSpeed() > 5.0f) {
							if(bullet[i].transform.localScale.x == 2.0f) {
								bullet[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

								bullet[i].transform.localEulerAngles = new Vector3(0.0f, 0.0f, Random.Range(0, 360));
								bullet[i].GetComponent<bullet>().SetSpeed(Random.Range(-2.0f, 1.0f));

								for(int j = 0; j < 3; j++) {
									SetBullet(bullet[i].transform.position, Random.Range(0, 360), Random.Range(-2.0f, 1.0f), 6, new Vector3(1.0f, 1.0f, 1.0f));
								}

								Instantiate(shipExplosion, bullet[i].transform.position, Quaternion.identity);

								deathSoundSource.Play();
							}
						}
					}
				}

				if(GetHealthPct() <= 70.0f) {
					StopCoroutine("ClearBullets");
					StartCoroutine("ClearBullets");
					Instantiate(powerUp[Random.Range(0, 3)], myTransform.position, Quaternion.identity);
					Instantiate(shockwave, myTransform.position, Quaternion.identity);
					phase++;
				}
			break;

			//fan in a fan
			case 2:
				if(shootTimer <= 0.0f) {
					if(gameDifficulty == 0) {
						// The int overload of Random.Range gives angles from 90 to 269. Difficulty
						// 2 also allows start speeds up to 2, so those bullets reach the
						// conversion threshold sooner.
						SetBullet(myTransform.position, Random.Range(90, 270), Random.Range(-1.0f, 0.0f), 13, new Vector3(0.5f, 2.0f, 1.0f));
					}

					if(gameDifficulty == 1) {
						for(int i = 0; i < 2; i++) {
							SetBullet(myTransform.position, Random.Range(90, 270), Random.Range(-1.0f, 0.0f), 13, new Vector3(0.5f, 2.0f, 1.0f));
						}
					}

					if(gameDifficulty == 2) {
						for(int i = 0; i < 3; i++) {
							SetBullet(myTransform.position, Random.Range(90, 270), Random.Range(-1.0f, 2.0f), 13, new Vector3(0.5f, 2.0f, 1.0f));
						}
					}

					shootTimer = 0.5f;

					Instantiate(shootParticle, myTransform.position, Quaternion.identity);
					shootSoundSource.Play();

					loopCount++;
				}

				for(int i = 0; i < 250; i++) {
					if(bullet[i].activeSelf) {
						if(bullet[i].GetComponent<bullet>().GetBulletType() == 13) {
							// Here type 13 bullets convert by speed, not position. From -1 at 0.05
							// per frame they pass 4 after about 101 frames. Each one becomes a
							// scale-2 type 6 bullet and spawns 5 more at scale 2, so the parent
							// and all its children go through the aiming step below.
							bullet[i].GetComponent<bullet>().AddSpeed(0.05f);

							if(bullet[i].GetComponent<bullet>().GetSpeed() > 4.0f) {
								Instantiate(shipExplosion, bullet[i].transform.position, Quaternion.identity);
								deathSoundSource.Play();

								bullet[i].GetComponent<bullet>().SetBulletType(6);
								bullet[i].GetComponent<bullet>().SetSpeed(Random.Range(-1.0f, 0.0f));
								bullet[i].transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
								bullet[i].transform.localEulerAngles = new Vector3(0.0f, 0.0f, Random.Range(0, 360));

								for(int j = 0; j < 5; j++) {
									SetBullet(bullet[i].transform.position, Random.Range(0, 360), Random.Range(-1.0f, 0.0f), 6, new Vector3(2.0f, 2.0f, 1.0f));
								}
							}
						}

						// Only scale-2 type 6 bullets accelerate here, by 0.1 per frame. A child
						// starting in [-1, 0) passes 4 within about 51 frames, then shrinks to
						// scale 1 and turns toward the player's position at that moment. After
						// shrinking it stops accelerating.
						if(bullet[i].GetComponent<bullet>().GetBulletType() == 6) {
							if(bullet[i].transform.localScale.x == 2.0f) {
								bullet[i].GetComponent<bullet>().AddSpeed(0.1f);

								if(bullet[i].GetComponent<bullet>().GetSpeed() > 4.0f) {
									Instantiate(shipExplosion, bullet[i].transform.position, Quaternion.identity);
									deathSoundSource.Play();

									bullet[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
									// RotateToPoint takes the target first and the bullet second,
									// so the result is the heading from the bullet toward the
									// player.
									bullet[i].transform.localEulerAngles = new Vector3(0.0f, 0.0f, RotateToPoint(player.transform.position, bullet[i].transform.position));
								}
							}
						}
 					}
				}

				if(GetHealthPct() <= 55.0f) {
					StopCoroutine("ClearBullets");
					StartCoroutine("ClearBullets");
					Instantiate(powerUp[Random.Range(0, 3)], myTransform.position, Quaternion.identity);
					Instantiate(shockwave, myTransform.position, Quaternion.identity);
					phase++;
				}
			break;

			//fan in fan in a fan
			case 3:
				if(shootTimer <= 0.0f) {
					if(gameDifficulty == 0) {
						for(int i = 0; i < 2; i++) {
							SetBullet(myTransform.position+new Vector3(0.0f, 0.0f, 0.0f), 180.0f, 5.0f, 13, new Vector3(0.5f, 2.0f, 1.0f));
						}
					}

					if(gameDifficulty == 1) {
						for(int i = 0; i < 3; i++) {
							SetBullet(myTransform.position+new Vector3(0.0f, 0.0f, 0.0f), 180.0f, 5.0f, 13, new Vector3(0.5f, 2.0f, 1.0f));
						}
					}

					if(gameDifficulty == 2) {
						for(int i = 0; i < 5; i++) {
							// On difficulty 2 the volley is both larger and faster (speed 6
							// instead of 5), so it reaches the y = 2 conversion line sooner.
							SetBullet(myTransform.position+new Vector3(0.0f, 0.0f, 0.0f), 180.0f, 6.0f, 13, new Vector3(0.5f, 2.0f, 1.0f));
						}
					}

					shootTimer = 0.5f;

					shootSoundSource.Play();

					Instantiate(shootParticle, myTransform.position, Quaternion.identity);

					loopCount++;
				}

				for(int i = 0; i < 250; i++) {
					if(bullet[i].activeSelf && bullet[i].GetComponent<bullet>().GetBulletType() == 13) {	
						if(bullet[i].transform.position.y < 2.0f) {
							if(bullet[i].transform.localScale.x == 0.5f) {
								bullet[i].GetComponent<bullet>().SetBulletType(6);
								bullet[i].transform.localEulerAngles = new Vector3(0.0f, 0.0f, Random.Range(0, 360));

								bullet[i].transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
								bullet[i].GetComponent<bullet>().SetSpeed(Random.Range(-2.0f, 1.0f));

								Instantiate(shipExplosion, bullet[i].transform.position, Quaternion.identity);

								deathSoundSource.Play();
							}
						}
					}

					if(bullet[i].activeSelf && bullet[i].GetComponent<bullet>().GetBulletType() == 6) {
						bullet[i].GetComponent<bullet>().AddSpeed(0.05f);

						if(bullet[i].GetComponent<bullet>().GetSpeed() > 4.0f) {
							if(bullet[i].transform.localScale.x == 2.0f) {
								bullet[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
								bullet[i].transform.localEulerAngles = new Vector3(0.0f, 0.0f, Random.Range(0, 360));
								bullet[i].GetComponent<bullet>().SetSpeed(Random.Range(-2.0f, 1.0f));

								for(int j = 0; j < 5; j++) {
									SetBullet(bullet[i].transform.position, Random.Range(0, 360), Random.Range(-2.0f, 1.0f), 6, new Vector3(1.0f, 1.0f, 1.0f));
								}

								Instantiate(shipExplosion, bullet[i].transform.position, Quaternion.identity);

								deathSoundSource.Play();
							}
						}
					}
				}

				if(GetHealthPct() <= 40.0f) {
					StopCoroutine("ClearBullets");
					StartCoroutine("ClearBullets");
					// Lowering movePos to y = 2 makes the ring patterns that follow start closer
					// to the player.
					movePos = new Vector3(0.0f, 2.0f, 0.0f);
					Instantiate(powerUp[Random.Range(0, 3)], myTransform.position, Quaternion.identity);
					Instantiate(shockwave, myTransform.position, Quaternion.identity);
					phase++;
				}
			break;

			//turning stars
			case 4:
				if(shootTimer <= 0.0f) {
					if(gameDifficulty == 0) {
						for(int i = 0; i < 10; i++) {
							// Ten bullets 36° apart or twelve 30° apart make a full ring.
							// temp_value grows by 10 after each volley, so the ring turns from one
							// volley to the next.
							SetBullet(myTransform.position + new Vector3(0.0f, -0.5f, 0.0f), temp_value + i*36, 10.0f, 6, new Vector3(1.0f, 1.0f, 1.0f));
						}
					}

					if(gameDifficulty == 1) {
						for(int i = 0; i < 12; i++) {
							SetBullet(myTransform.position + new Vector3(0.0f, -0.5f, 0.0f), temp_value + i*30, 10.0f, 6, new Vector3(1.0f, 1.0f, 1.0f));
						}
					}

					if(gameDifficulty == 2) {
						// loopCount is tested before it is incremented, so the target changes on
						// volleys 0, 10, 20 and so on. Only x is randomised; y stays at the boss's
						// current height.
						if(loopCount % 10 == 0) {
							movePos = new Vector3(Random.Range(-2.0f, 2.0f), myTransform.position.y, 0.0f);
						}

						for(int i = 0; i < 12; i++) {
							SetBullet(myTransform.position + new Vector3(0.0f, -0.5f, 0.0f), temp_value + i*30, 10.0f, 6, new Vector3(1.0f, 1.0f, 1.0f));
						}
					}

					shootTimer = 0.5f;
					temp_value += 10.0f;

					Instantiate(shootParticle, myTransform.position + new Vector3(0.0f, -0.5f, 0.0f), Quaternion.identity);
					shootSoundSource.Play();
					loopCount++;
				}

				for(int i = 0; i < 250; i++) {
					if(bullet[i].activeSelf && bullet[i].GetComponent<bullet>().GetBulletType() == 6) {
						// Ring bullets slow by 0.25 per frame until they reach 2. From 10 that
						// takes 32 frames (10 − 0.25 × 32 = 2).
						if(bullet[i].GetComponent<bullet>().GetSpeed() > 2.0f) {
							bullet[i].GetComponent<bullet>().AddSpeed(-0.25f);
						}

						if(bullet[i].GetComponent<bullet>().GetSpeed() <= 2.0f) {
							// Only scale-1 bullets (the ring) split. Each fires two children at
							// +90° and +270° from its own heading, then is deactivated. The
							// children have x-scale 0.5, so they slow to 2 without splitting
							// again.
							if(bullet[i].transform.localScale.x == 1.0f) {
								for(int j = 0; j < 2; j++) {
									SetBullet(bullet[i].transform.position, (bullet[i].transform.localEulerAngles.z + (90 + j*180)), 4.0f, 6, new Vector3(0.5f, 2.0f, 1.0f));
								}

								bullet[i].SetActive(false);

								Instantiate(shipExplosion, bullet[i].transform.position, Quaternion.identity);

								deathSoundSource.Play();
							}
						}
					}
				}

				// At 25% health the phase adds aimed shots on top of the rings.
				if(GetHealthPct() <= 25.0f) {
					StopCoroutine("ClearBullets");
					StartCoroutine("ClearBullets");
					Instantiate(powerUp[Random.Range(0, 3)], myTransform.position, Quaternion.identity);
					Instantiate(shockwave, myTransform.position, Quaternion.identity);
					phase++;
				}
			break;

			//turning stars and aimed red fan
			case 5:
				if(shootTimer <= 0.0f) {
					if(gameDifficulty == 0) {
						// Type 5 aimed shots are skipped by the scan below, which handles only
						// type 6, so they keep their speed and heading.
						SetBullet(myTransform.position + new Vector3(-0.1f, -0.5f, 0.0f), RotateToPlayer(), 2.0f, 5, new Vector3(0.5f, 2.0f, 1.0f));

						for(int i = 0; i < 10; i++) {
							SetBullet(myTransform.position + new Vector3(0.0f, -0.5f, 0.0f), temp_value + i*36, 10.0f, 6, new Vector3(1.0f, 1.0f, 1.0f));
						}
					}

					if(gameDifficulty == 1) {
						for(int i = 0; i < 2; i++) {
							// On difficulty 1 there are two shots: one toward the player and one
							// directly opposite (i × 180).
							SetBullet(myTransform.position + new Vector3(-0.1f, -0.5f, 0.0f), RotateToPlayer() + (180 * i), 2.0f, 5, new Vector3(0.5f, 2.0f, 1.0f));
						}

						for(int i = 0; i < 12; i++) {
							SetBullet(myTransform.position + new Vector3(0.0f, -0.5f, 0.0f), temp_value + i*30, 10.0f, 6, new Vector3(1.0f, 1.0f, 1.0f));
						}
					}

					if(gameDifficulty == 2) {
						if(loopCount % 10 == 0) {
							movePos = new Vector3(Random.Range(-2.0f, 2.0f), myTransform.position.y, 0.0f);
						}

						for(int i = 0; i < 3; i++) {
							// On difficulty 2 three shots spread −25°, 0° and +25° around the
							// player's direction.
							SetBullet(myTransform.position + new Vector3(-0.1f, -0.5f, 0.0f), RotateToPlayer() - 25.0f + i*25, 5.0f, 5, new Vector3(0.5f, 2.0f, 1.0f));
						}

						for(int i = 0; i < 10; i++) {
							SetBullet(myTransform.position + new Vector3(0.0f, -0.5f, 0.0f), temp_value + i*36, 10.0f, 6, new Vector3(1.0f, 1.0f, 1.0f));
						}
					}

					shootTimer = 0.5f;
					// temp_value now decreases, so these rings turn the opposite way from phase 4.
					temp_value -= 10.0f;

					Instantiate(shootParticle, myTransform.position + new Vector3(0.0f, -0.5f, 0.0f), Quaternion.identity);
					shootSoundSource.Play();
					loopCount++;
				}

				for(int i = 0; i < 250; i++) {
					if(bullet[i].activeSelf && bullet[i].GetComponent<bullet>().GetBulletType() == 6) {
						if(bullet[i].GetComponent<bullet>().GetSpeed() > 2.0f) {
							// Rings decelerate faster here: 0.4 per frame takes speed 10 down to 2
							// in about 20 frames before the split.
							bullet[i].GetComponent<bullet>().AddSpeed(-0.4f);
						}

						if(bullet[i].GetComponent<bullet>().GetSpeed() <= 2.0f) {
							if(bullet[i].transform.localScale.x == 1.0f) {
								for(int j = 0; j < 2; j++) {
									SetBullet(bullet[i].transform.position, (bullet[i].transform.localEulerAngles.z + (90 + j*180)), 4.0f, 6, new Vector3(0.5f, 2.0f, 1.0f));
								}

								bullet[i].SetActive(false);

								Instantiate(shipExplosion, bullet[i].transform.position, Quaternion.identity);

								deathSoundSource.Play();
							}
						}
					}
				}

				// temp_value is reset so the spiral starts from 0°. A lower moveSpeed makes the
				// boss ease more slowly toward its random targets.
				if(GetHealthPct() <= 10.0f) {
					StopCoroutine("ClearBullets");
					StartCoroutine("ClearBullets");
					temp_value = 0.0f;
					moveSpeed = 0.75f;
					Instantiate(powerUp[Random.Range(0, 3)], myTransform.position, Quaternion.identity);
					Instantiate(shockwave, myTransform.position, Quaternion.identity);
					phase++;
				}
			break;

			//starry spirals and death
			case 6:
				if(shootTimer <= 0.0f) {
					if(gameDifficulty == 0) {
						for(int i = 0; i < 4; i++) {
							// Four arms 90° apart start at speed 0 and scale 2. Each volley
							// advances the arms' angle by 12°, 21° or 33° depending on difficulty,
							// which draws the spiral.
							SetBullet(myTransform.position, i*90 + temp_value, 0.0f, 6, new Vector3(2.0f, 2.0f, 1.0f));
						}

						temp_value += 12.0f;
					}

					if(gameDifficulty == 1) {
						for(int i = 0; i < 4; i++) {
							SetBullet(myTransform.position, i*90 + temp_value, 0.0f, 6, new Vector3(2.0f, 2.0f, 1.0f));
						}
						
						temp_value += 21.0f;
					}

					if(gameDifficulty == 2) {
						for(int i = 0; i < 4; i++) {
							SetBullet(myTransform.position, i*90 + Random.Range(-10.0f, 10.0f) + temp_value, 0.0f, 6, new Vector3(2.0f, 2.0f, 1.0f));
						}

						temp_value += 33.0f;
					}

					shootTimer = 0.25f;
					
					Instantiate(shootParticle, myTransform.position + new Vector3(0.0f, -0.5f, 0.0f), Quaternion.identity);
					shootSoundSource.Play();
					loopCount++;

					// After every eighth volley the boss picks a new target anywhere in x −2 to 2
					// and y 2 to 3.5.
					if(loopCount % 8 == 0) {
						movePos = new Vector3(Random.Range(-2.0f, 2.0f), Random.Range(2.0f, 3.5f), 0.0f);
					}
				}

				for(int i = 0; i < 250; i++) {
					if(bullet[i].activeSelf) {
						// Any active scale-2 bullet, whatever its type, gains 0.06 speed per frame
						// and bursts after about 51 frames (0.06 × 51 > 3).
						if(bullet[i].transform.localScale.x == 2.0f) {
							bullet[i].GetComponent<bullet>().AddSpeed(0.06f);

							if(bullet[i].GetComponent<bullet>().GetSpeed() > 3.0f) {
								// Each burst picks one random scale from 1 to 2.5 for all four of
								// its children. The children are aimed from the parent's heading
								// plus the current spiral offset, and the parent is deactivated.
								float tempScale = Random.Range(1.0f, 2.5f);

								bullet[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

								for(int j = 0; j < 4; j++) {
									SetBullet(bullet[i].transform.position, temp_value + bullet[i].transform.localEulerAngles.z + j*90, 4.0f, 6, new Vector3(tempScale, tempScale, 1.0f));
								}

								bullet[i].SetActive(false);

								deathSoundSource.Play();
							}
						}
					}
				}

				// Phase 7 matches no case, so volleys stop.
				if(GetHealthPct() <= 0.0f) {
					Instantiate(powerUp[Random.Range(0, 3)], myTransform.position, Quaternion.identity);
					phase++;
				}
			break;
			}
		}

		// After the killing hit this runs even though the attack block is skipped. When deathTimer
		// runs out the camera is recentred and the boss deactivates.
		if(isDead && pooledBullets) {
			deathTimer -= Time.deltaTime;

			if(deathTimer <= 0.0f) {
				Camera.main.transform.position = new Vector3(0.0f, 0.0f, -10.0f);
				gameObject.SetActive(false);
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D col) {
		if(col.gameObject.tag == "PlayerBullet" && !showDialogue && pooledBullets) {
			// The int overload of Random.Range gives 0 to 9, so a hit counts when the value is
			// above 0, which is 9 times in 10. In phase 6 the range is −50 to 9, so only 9 of 60
			// values count (15%).
			int temp = Random.Range(0, 10);

			if(phase == 6) {
				temp = Random.Range(-50, 10);
			}

			// The player's bullet is moved to a fixed point whether or not the hit counted, so it
			// cannot trigger again where it is.
			col.transform.position = new Vector3(-3.5f, 5.5f, 0.0f);

			if(temp > 0) {
				health -= col.GetComponent<bullet>().GetDamage();

				int temp2 = Random.Range(0, 10);

				// temp2 > 8 is true only for 9, so the hit sound plays on about 1 counted hit in
				// 10.
				if(temp2 > 8) {
					playerShootHitSoundSource.Play();
				}

				// Health can overshoot below zero. Disabling the collider further down stops more
				// trigger calls, so this block runs once.
				if(health <= 0.0f) {
					StartCoroutine("ShakeCamera");
					StopCoroutine("ClearBullets");
					StartCoroutine("ClearBullets");

					finalDeathExplosionSoundSource.Play();

					Instantiate(blackHole, myTransform.position, Quaternion.identity);
					Instantiate(invertScreen, myTransform.position + new Vector3(2.0f, 0.0f, 0.0f), Quaternion.identity);
					Instantiate(invertScreen, myTransform.position + new Vector3(-2.0f, 0.0f, 0.0f), Quaternion.identity);
					Instantiate(invertScreen, myTransform.position + new Vector3(0.0f, 2.0f, 0.0f), Quaternion.identity);
					Instantiate(invertScreen, myTransform.position + new Vector3(0.0f, -2.0f, 0.0f), Quaternion.identity);

					for(int i = 0; i < 3; i++) {
						Instantiate(powerParticle, myTransform.position + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), 0.0f), Quaternion.identity);
					}

					gameObject.GetComponent<SpriteRenderer>().enabled = false;
					gameObject.GetComponent<BoxCollider2D>().enabled = false;

					deathSoundSource.Play();

					GameObject[] tempList = GameObject.FindGameObjectsWithTag("Enemy");

					for(int i = 0; i < tempList.Length; i++) {
						if(tempList[i].name != "Boss 4") {
							tempList[i].SetActive(false);
							Instantiate(shipExplosion, tempList[i].transform.position, Quaternion.identity);
						}
					}
				
					// The kill bonus is between 35000 and 44999, since the int upper bound is
					// excluded.
					AddPlayerScore();

					isDead = true;
				}

				// On a hit that does not kill, there is a 1-in-10 chance (temp3 of 9) of spawning
				// one of the first three hit effects near the boss.
				if(health > 0.0f) {
					int temp3 = Random.Range(0, 10);

					if(temp3 >= 9) {
						Instantiate(hit[Random.Range(0, 3)], myTransform.position + new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 1.0f), Quaternion.identity);
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets health without changing maxHealth, so values above maxHealth give percentages over 100.
	/// A lower value can pass several phase thresholds, one phase per frame.
	/// </summary>
	public void SetHealth(int amount) {
		health = amount;
	}

	/// <summary>
	/// For example, 2550 out of 3000 gives 85, which ends phase 0.
	/// </summary>
	public float GetHealthPct() {
		return (health/maxHealth)*100;
	}

	private void AddPlayerScore() {
		player.GetComponent<player>().AddScore(Random.Range(35000, 45000));
	}

	/// <summary>
	/// Builds a right triangle with its corner at (player x, boss y). adj is the vertical distance
	/// and opp the horizontal one, and atan(opp/adj) is converted to degrees with 3.1415. The angle
	/// is mirrored to 180 − angle when the player is lower, then negated when the player is to the
	/// right. For example, boss (0,4) and player (3,1) give 45°, then 135°, then −135°. A player
	/// straight below gives 180. At equal heights opp/adj is infinite and gives ±90, and equal
	/// positions give 0/0, which is NaN.
	/// </summary>
	private float RotateToPlayer() {
		float pX = player.transform.position.x, pY = player.transform.position.y;
		float x1, y1, x2, y2;

		x1 = myTransform.position.x;
		y1 = myTransform.position.y;

		x2 = player.transform.position.x;
		y2 = myTransform.position.y;

		float adj = Mathf.Sqrt(Mathf.Pow(x2-pX, 2)+Mathf.Pow(y2-pY, 2));
		float opp = Mathf.Sqrt(Mathf.Pow(x2-x1, 2)+Mathf.Pow(y2-y1, 2));

		float angle = Mathf.Atan(opp/adj);
		angle *= 180;
		angle /= 3.1415f;

		if(pY < y1) {
			angle = 180 - angle;
		}

		if(pX > x1) {
			angle *= -1.0f;
		}

		return angle;
	}

	/// <summary>
	/// Same triangle calculation as the parameterless overload, measured from who's position
	/// instead of the boss's.
	/// </summary>
	private float RotateToPlayer(GameObject who) {
		float pX = player.transform.position.x, pY = player.transform.position.y;
		float x1, y1, x2, y2;

		x1 = who.transform.position.x;
		y1 = who.transform.position.y;

		x2 = player.transform.position.x;
		y2 = who.transform.position.y;

		float adj = Mathf.Sqrt(Mathf.Pow(x2-pX, 2)+Mathf.Pow(y2-pY, 2));
		float opp = Mathf.Sqrt(Mathf.Pow(x2-x1, 2)+Mathf.Pow(y2-y1, 2));

		float angle = Mathf.Atan(opp/adj);
		angle *= 180;
		angle /= 3.1415f;

		if(pY < y1) {
			angle = 180 - angle;
		}

		if(pX > x1) {
			angle *= -1.0f;
		}

		return angle;
	}

	/// <summary>
	/// Same calculation again, giving the heading from pos_2 toward pos_1.
	/// </summary>
	private float RotateToPoint(Vector3 pos_1, Vector3 pos_2) {
		float pX = pos_1.x, pY = pos_1.y;
		float x1, y1, x2, y2;

		x1 = pos_2.x;
		y1 = pos_2.y;

		x2 = pos_1.x;
		y2 = pos_2.y;

		float adj = Mathf.Sqrt(Mathf.Pow(x2-pX, 2)+Mathf.Pow(y2-pY, 2));
		float opp = Mathf.Sqrt(Mathf.Pow(x2-x1, 2)+Mathf.Pow(y2-y1, 2));

		float angle = Mathf.Atan(opp/adj);
		angle *= 180;
		angle /= 3.1415f;

		if(pY < y1) {
			angle = 180 - angle;
		}

		if(pX > x1) {
			angle *= -1.0f;
		}

		return angle;
	}

	/// <summary>
	/// Uses the next ring slot even if its bullet is still active, so heavy volleys recycle the
	/// oldest bullets. Every field is set again, and the scale resets to 1.
	/// </summary>
	private void SetBullet(Vector3 pos, float rot, float speed, int type) {
		bulletCount++;
		
		if(bulletCount > 249) {
			bulletCount = 0;
		}

		bullet[bulletCount].SetActive(true);
		bullet[bulletCount].transform.position = pos;
		bullet[bulletCount].transform.localEulerAngles = new Vector3(0.0f, 0.0f, rot);
		bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
		bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
		bullet[bulletCount].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}
	
	/// <summary>
	/// Same as the overload above, but with a caller-chosen scale. The phase scans rely on that
	/// scale to tell fresh, converted and spent bullets apart.
	/// </summary>
	private void SetBullet(Vector3 pos, float rot, float speed, int type, Vector3 scale) {
		bulletCount++;
		
		if(bulletCount > 249) {
			bulletCount = 0;
		}

		bullet[bulletCount].SetActive(true);
		bullet[bulletCount].transform.position = pos;
		bullet[bulletCount].transform.localEulerAngles = new Vector3(0.0f, 0.0f, rot);
		bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
		bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
		bullet[bulletCount].transform.localScale = scale;
	}

	private void SetBullet(Vector3 pos, bool rot_to_player, float speed, int type) {
		bulletCount++;
		
		if(bulletCount > 249) {
			bulletCount = 0;
		}

		bullet[bulletCount].SetActive(true);
		bullet[bulletCount].transform.position = pos;

		// When rot_to_player is false the slot keeps whatever rotation it had from its last use.
		if(rot_to_player) {
			bullet[bulletCount].transform.localEulerAngles = new Vector3(0.0f, 0.0f, RotateToPlayer(bullet[bulletCount]));
		}

		bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
		bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
		bullet[bulletCount].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}
	
	private void SetBullet(Vector3 pos, bool rot_to_player, float speed, int type, Vector3 scale) {
		bulletCount++;
		
		if(bulletCount > 249) {
			bulletCount = 0;
		}

		bullet[bulletCount].SetActive(true);
		bullet[bulletCount].transform.position = pos;

		if(rot_to_player) {
			bullet[bulletCount].transform.localEulerAngles = new Vector3(0.0f, 0.0f, RotateToPlayer(bullet[bulletCount]));
		}

		bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
		bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
		bullet[bulletCount].transform.localScale = scale;
	}

	/// <summary>
	/// Shakes the camera for 200 frames within ±0.2 and then recentres it, keeping z at −10
	/// throughout.
	/// </summary>
	private IEnumerator ShakeCamera() {
		for(int i = 0; i < 200; i++) {
			Camera.main.transform.position = new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f), -10.0f);
			yield return null;
		}

		Camera.main.transform.position = new Vector3(0.0f, 0.0f, -10.0f);
	}

	/// <summary>
	/// Sweeps 25 slots per frame across 10 frames, covering indices 0 to 249. Each active bullet
	/// found is deactivated and turned into a 100 to 999 score popup, which is also added to the
	/// player.
	/// </summary>
	private IEnumerator ClearBullets() {
		for(int i = 0; i < 10; i++) {
			for(int j = 0; j < 25; j++) {
				if(bullet[j + i*25].activeSelf) {
					bullet[j + i*25].SetActive(false);
					int temp_score = Random.Range(100, 1000);
					GameObject ts = Instantiate(scoreParticle, bullet[j + i*25].transform.position, Quaternion.identity) as GameObject;
					ts.GetComponent<score_text_fade>().SetScore(temp_score);
					player.GetComponent<player>().AddScore(temp_score);
				}
			}
			
			yield return null;
		}
	}

	/// <summary>
	/// Creates one bullet per frame at (−100, −100), parents it under the object tagged
	/// BulletHolder and deactivates it. The flag is set only after all 300 exist.
	/// </summary>
	private IEnumerator PoolBullets() {
		for(int i = 0; i < 300; i++) {
			bullet[i] = Instantiate(bulletObject, new Vector3(-100.0f, -100.0f, 0.0f), Quaternion.identity) as GameObject;
			bullet[i].transform.parent = GameObject.FindGameObjectWithTag("BulletHolder").transform;
			bullet[i].SetActive(false);

			yield return null;
		}

		pooledBullets = true;
	}

	private IEnumerator Dialogue() {
		while(showDialogue) {
			// Alpha rises by 1.5 per second, so a fade takes about 0.67 s. After the first full
			// fade-in this loop is skipped, because alpha is already at or above 1.
			while(dialogueText.color.a < 1.0f) {
				dialogueText.color += new Color(0.0f, 0.0f, 0.0f, 1.5f*Time.deltaTime);
				
				dialogueBackground.GetComponent<SpriteRenderer>().color += new Color(0.0f, 0.0f, 0.0f, 1.5f*Time.deltaTime);
				
				yield return null;
			}
			
			// Input is checked once per outer pass, and each pass yields a frame, so a key press
			// starts one fade-out, line change and fade-in.
			if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return)) {
				while(dialogueText.color.a > 0.0f) {
					dialogueText.color -= new Color(0.0f, 0.0f, 0.0f, 1.5f*Time.deltaTime);
					
					yield return null;
				}
				
				dialogueCounter++;
				
				switch(dialogueCounter) {
					case 1:
						dialogueText.text = "A larger ship than before\nenters your view.";
					break;
					
					case 2:
						// The second advance blanks the text, and the dialogueCounter == 2 block
						// below then fades everything out.
						dialogueText.text = string.Empty;
					break;
				}
				
				while(dialogueText.color.a < 1.0f) {
					dialogueText.color += new Color(0.0f, 0.0f, 0.0f, 1.5f*Time.deltaTime);
					
					yield return null;
				}
			}
			
			if(dialogueCounter == 2) {
				while(dialogueText.color.a > 0.0f) {
					dialogueText.color -= new Color(0.0f, 0.0f, 0.0f, 1.5f*Time.deltaTime);
					dialogueBackground.GetComponent<SpriteRenderer>().color -= new Color(0.0f, 0.0f, 0.0f, 1.5f*Time.deltaTime);

					// The camera's music pitch rises only during this roughly 0.67 s fade-out, by
					// about 0.067 in total. The 1.1 cap matters only if the pitch is already near
					// it.
					if(Camera.main.GetComponent<AudioSource>().pitch < 1.1f) {
						Camera.main.GetComponent<AudioSource>().pitch += 0.1f*Time.deltaTime;
					}
					
					yield return null;
				}
				
				// Clearing the flag ends this loop and unlocks Update's attacks and damage from
				// hits.
				showDialogue = false;
			}
			
			yield return null;
		}
	}
}
