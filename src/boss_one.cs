/*
 * Runs a four-phase boss fight driven by the boss's health percentage. Start builds a 250-bullet
 * pool one bullet per frame while an intro dialogue plays, and Update's attack logic waits until
 * both are done. Each phase fires volleys through the SetBullet ring buffer and, at its health
 * threshold, clears live bullets for score, drops a power-up and moves to the next phase. Player
 * hits arrive through OnTriggerEnter2D, which also runs the death sequence, after which Update
 * hides the boss three seconds later.
 */
using UnityEngine;
using System.Collections;

public class boss_one : MonoBehaviour {

	public GameObject bulletObject;
	public GameObject explosion;
	public GameObject miniExplosion;
	public GameObject shockwave;
	public GameObject invertScreen;
	public GameObject[] hit;
	public GameObject[] powerUp;
	/// <summary>
	/// Fixed pool of 250 reused enemy bullets, filled by PoolBullets and handed out in turn by
	/// SetBullet.
	/// </summary>
	private GameObject[] bullet;
	/// <summary>
	/// Index of the last pool slot handed out; SetBullet advances it before use.
	/// </summary>
	private int bulletCount;
	private Transform myTransform;
	public float health;
	public float maxHealth;
	/// <summary>
	/// Current attack pattern, 0 to 5; Update only ever moves it forward.
	/// </summary>
	private int phase;
	/// <summary>
	/// Volleys fired, used in phase 0 to reposition every 10 shots and in phase 4 to reposition
	/// every 15.
	/// </summary>
	private int loopCount;
	private float shootTimer;
	private Vector3 movePos;
	private int gameDifficulty;
	private float moveSpeed;
	private bool isDead;
	private bool pooledBullets;
	private float deathCounter;
	public AudioSource deathSound;
	public AudioSource shootSound;
	public AudioSource laserSound;
	public AudioClip playerShootHit;
	public AudioClip finalDeathExplosion;
	private AudioSource playerShootHitSource;
	private AudioSource finalDeathExplosionSource;
	private GameObject player;
	public GameObject powerParticle;
	public GameObject shootParticle;
	public GameObject scoreParticle;
	/// <summary>
	/// Scratch value whose meaning changes by phase: elapsed seconds in phase 0, laser swing angle
	/// in phase 2, bullet scale in phase 4.
	/// </summary>
	private float temp_1;
	public GameObject blue_laserGameObject;
	public GameObject red_laserGameObject;
	private GameObject[] blue_laser;
	private GameObject[] red_laser;
	public GUIText dialogueText;
	public GameObject dialogueBackground;
	private int dialogueCounter;
	private bool showDialogue;

	private void Start() {
		myTransform = gameObject.transform;

		playerShootHitSource = gameObject.AddComponent<AudioSource>();
		playerShootHitSource.clip = playerShootHit;
		finalDeathExplosionSource = gameObject.AddComponent<AudioSource>();
		finalDeathExplosionSource.clip = finalDeathExplosion;
		bullet = new GameObject[250];
		bulletCount = 0;

		dialogueText.text = "You see an incoming\nship in the distance.";
		dialogueBackground.transform.position = new Vector3(0, -2.97f, 0);
		dialogueCounter = 0;
		showDialogue = true;
		// The pool fills over 250 frames; pooledBullets stays false until then, which keeps
		// Update, SetBullet and hit handling from touching empty slots.
		StartCoroutine("PoolBullets");
		pooledBullets = false;
		phase = 0;
		shootTimer = 0;
		loopCount = 0;
		temp_1 = 0;
		movePos = new Vector3(0, 3, 0);
		moveSpeed = 1;

		gameDifficulty = GameObject.FindGameObjectWithTag("LevelSwitcher").GetComponent<game_difficulty>().GetDifficulty();

		// Difficulty 0, 1 or 2 gives 1100, 1200 or 1300 health, so every phase threshold scales
		// with it.
		health = maxHealth = 1100 + (gameDifficulty * 100);
		isDead = false;
		deathCounter = 3.0f;
		player = GameObject.FindGameObjectWithTag("Player");

		laserSound.Play();

		GameObject[] temp_Enemy = GameObject.FindGameObjectsWithTag("Enemy");
		// Every Enemy-tagged object not named "Boss 1" is hidden with a small explosion, so only
		// this boss remains.
		for (int i = 0; i < temp_Enemy.Length; i++) { //erase all other bosses on spawn
			if (temp_Enemy[i].name != "Boss 1") {
				temp_Enemy[i].SetActive(false);
				Instantiate (miniExplosion, temp_Enemy[i].transform.position, Quaternion.identity);
			}
		}

		blue_laser = new GameObject[4];
		red_laser = new GameObject[3];

		StartCoroutine("Dialogue");
	}

	private void Update() {
		// Attacks run only while alive, after pooling, and after the dialogue has cleared
		// showDialogue.
		if (!isDead && pooledBullets && !showDialogue) { //main game
			shootTimer -= Time.deltaTime;
			// Slerp with a rate of moveSpeed times deltaTime eases toward movePos, covering a
			// fraction of the remaining distance each frame, so it slows as it nears the target.
			myTransform.position = Vector3.Slerp(myTransform.position, movePos, moveSpeed*Time.deltaTime);

			switch(phase) {
			case 0:
				if (shootTimer <= 0) {
					if (gameDifficulty == 0) {
						// A ring of evenly spaced bullets, 90, 60 or 45 degrees apart by
						// difficulty, offset by minus 100 degrees per elapsed second so the ring
						// rotates between volleys.
						for (int n = 0; n < 4; n++) {
							SetBullet(myTransform.position, (-temp_1)*100 + (n*90), 3, 0);
						}
					}
					if (gameDifficulty == 1) {
						for (int n = 0; n < 6; n++) {
							SetBullet(myTransform.position, (-temp_1)*100 + (n*60), 3, 0);
						}
					}
					if (gameDifficulty == 2) {
						for (int n = 0; n < 8; n++) {
							SetBullet(myTransform.position, (-temp_1)*100 + (n*45), 3, 0);
						}
					}
					shootSound.Play();
					Instantiate (shootParticle, myTransform.position, Quaternion.identity);

					shootTimer = 0.1f;
					loopCount++;
					// At 0.1 s per volley, ten volleys is about one second between moves to a new
					// random x.
					if (loopCount >= 10) {
						movePos = new Vector3(Random.Range(-1.5f, 1.5f), 3, 0);
						loopCount = 0;
					}
				}

				temp_1 += Time.deltaTime;

				// Each threshold check restarts ClearBullets so only one clearing pass runs,
				// turning every live bullet into score before the new pattern begins.
				if (GetHealthPct() <= 80) {
					StopCoroutine("ClearBullets");
					StartCoroutine("ClearBullets");

					// Random.Range with ints excludes the upper bound, so this picks powerUp index
					// 0, 1 or 2.
					Instantiate (powerUp[Random.Range(0, 3)], myTransform.position, Quaternion.identity);
					Instantiate (shockwave, myTransform.position, Quaternion.identity);
					myTransform.localEulerAngles = new Vector3(0, 0, 180);
					movePos = new Vector3(0, 4.5f, 0);

					for (int i = 0; i < 4; i++) {
						Destroy(blue_laser[i]);
					}

					phase = 1;
				}
				break;

			case 1:
				if (shootTimer <= 0) {
					// Two to four random bullets per volley, all within 130 to 230 degrees.
					for (int n = 0; n < 2+gameDifficulty; n++) {
						SetBullet(myTransform.position, Random.Range(130, 230), 3.5f, 2);
					}
					shootSound.Play ();
					Instantiate (shootParticle, myTransform.position, Quaternion.identity);
					shootTimer = 0.1f;
				}

				if (GetHealthPct() <= 60) {
					StopCoroutine("ClearBullets");
					StartCoroutine("ClearBullets");

					Instantiate (powerUp[Random.Range(0, 3)], myTransform.position, Quaternion.identity);
					Instantiate (shockwave, myTransform.position, Quaternion.identity);

					for (int i = 0; i < 3; i++) {
						// The three lasers start at 90, 180 and 270 degrees.
						red_laser[i] = Instantiate(red_laserGameObject, myTransform.position, Quaternion.identity) as GameObject;
						red_laser[i].transform.localEulerAngles = new Vector3(0, 0, 90 + (i*90));
					}
					phase = 2;
					// Sets the swing angle so lasers 0 and 2 start at 90 and 270 degrees.
					temp_1 = 90;
					laserSound.Play();
				}

				break;

			case 2:
				// The angle falls 3.5 degrees per second, so the outer lasers close in on the
				// middle one at 180 and cross it once temp_1 goes negative.
				temp_1 -= 3.5f * Time.deltaTime;

				if (shootTimer <= 0) {
					if (gameDifficulty == 0) {
						for (int n = 0; n < 3; n++) {
							SetBullet(myTransform.position, Random.Range(90, 270), Random.Range(3f, 5f), 4);
						}
						shootSound.Play ();
						Instantiate (shootParticle, myTransform.position, Quaternion.identity);
						shootTimer = 0.1f;
					}
					if (gameDifficulty == 1) {
						for (int n = 0; n < 5; n++) {
							SetBullet(myTransform.position, Random.Range(90, 270), Random.Range(3f, 7f), 4);
						}
						shootSound.Play ();
						Instantiate (shootParticle, myTransform.position, Quaternion.identity);
						shootTimer = 0.1f;
					}
					if (gameDifficulty == 2) {
						for (int n = 0; n < 7; n++) {
							SetBullet(myTransform.position, Random.Range(90, 270), Random.Range(3f, 7f), 4);
						}
						shootSound.Play ();
						Instantiate (shootParticle, myTransform.position, Quaternion.identity);
						shootTimer = 0.2f;
					}
				}

				for (int i = 0; i < 3; i++) {
					// The lasers are separate objects and are moved onto the boss every frame.
					red_laser[i].transform.position = myTransform.position;
				}
				red_laser[0].transform.localEulerAngles = new Vector3(0, 0, 180-temp_1);
				red_laser[2].transform.localEulerAngles = new Vector3(0, 0, 180 + temp_1);

				if (GetHealthPct() <= 40) {
					StopCoroutine("ClearBullets");
					StartCoroutine("ClearBullets");

					Instantiate (powerUp[Random.Range(0, 3)], myTransform.position, Quaternion.identity);
					Instantiate (shockwave, myTransform.position, Quaternion.identity);

					for (int i = 0; i < 3; i++) {
						Destroy(red_laser[i]);
					}
					phase = 3;
					movePos = new Vector3(0, 3.5f, 0);
					temp_1 = 0;
					// Lower speed makes the boss trail the player's x rather than snap onto it.
					moveSpeed = 0.33f;
				}
				break;

			case 3:
				// Retargets every frame on the player's current x at a fixed height.
				movePos = new Vector3(player.transform.position.x, 2, 0);

				if (shootTimer <= 0) {
					if (gameDifficulty == 0) {
						// A tall narrow type-9 bullet and a small type-2 bullet just below it.
						SetBullet(myTransform.position, 180, 4, 9, new Vector3(0.25f, 2, 1));
						SetBullet(myTransform.position + new Vector3(0, -0.4f, 0), 180, 4, 2, new Vector3(0.5f, 0.5f, 1));
						shootSound.Play ();
						Instantiate (shootParticle, myTransform.position, Quaternion.identity);
						shootTimer = 0.5f;
					}
					if (gameDifficulty == 1) {
						for (int i = 0; i < 3; i++) {
							// Three tall bullets fanned at 150, 180 and 210 degrees, each paired
							// with a random type-0 bullet in the same arc.
							SetBullet(myTransform.position, 150+(i*30), 4, 9, new Vector3(0.25f, 2, 1));
							SetBullet(myTransform.position, Random.Range(150, 210), 4, 0);
						}
						shootSound.Play ();
						Instantiate (shootParticle, myTransform.position, Quaternion.identity);
						shootTimer = 0.5f;
					}
					if (gameDifficulty == 2) {
						for (int i = 0; i < 3; i++) {
							SetBullet(myTransform.position, 150+(i*30), 4, 9, new Vector3(0.25f, 2, 1));
							SetBullet(myTransform.position, Random.Range(150, 210), 4, 0);
						}
						shootSound.Play ();
						Instantiate (shootParticle, myTransform.position, Quaternion.identity);
						shootTimer = 0.5f;
					}
				}

				if (GetHealthPct() <= 10) {
					StopCoroutine("ClearBullets");
					StartCoroutine("ClearBullets");

					Instantiate (powerUp[Random.Range(0, 3)], myTransform.position, Quaternion.identity);
					Instantiate (shockwave, myTransform.position, Quaternion.identity);

					moveSpeed = 1;
					movePos = new Vector3(0, 3, 0);
					laserSound.Play();
					phase = 4;
				}
				break;

			case 4:
				if (shootTimer <= 0) {
					if (gameDifficulty == 0) {
						// temp_1 is reused as one random size shared by every bullet in this
						// volley.
						temp_1 = Random.Range(1.0f, 3.0f);
						for (int j = 0; j < 5; j++) {
							SetBullet(myTransform.position, Random.Range(0, 359), Random.Range(2f, 5f), 5, new Vector3(temp_1, temp_1, 1));
						}
						shootSound.Play ();
						Instantiate (shootParticle, myTransform.position, Quaternion.identity);
						shootTimer = 0.1f;
					}
					if (gameDifficulty == 1) {
						temp_1 = Random.Range(1.0f, 4.0f);
						for (int j = 0; j < 7; j++) {
							SetBullet(myTransform.position, Random.Range(0, 359), Random.Range(3f, 6f), 5, new Vector3(temp_1, temp_1, 1));
						}
						shootSound.Play ();
						Instantiate (shootParticle, myTransform.position, Quaternion.identity);
						shootTimer = 0.1f;
					}
					if (gameDifficulty == 2) {
						temp_1 = Random.Range(0.5f, 4.0f);
						for (int j = 0; j < 10; j++) {
							SetBullet(myTransform.position, Random.Range(0, 359), Random.Range(3f, 6f), 5, new Vector3(temp_1, temp_1, 1));
						}
						shootSound.Play ();
						Instantiate (shootParticle, myTransform.position, Quaternion.identity);
						shootTimer = 0.1f;
					}

					// loopCount carries over from phase 0, so the first move can come before 15
					// volleys have passed.
					if (loopCount % 15 == 0) {
						movePos = new Vector3(Random.Range(-2f, 2f), 3.5f, 0);
					}
					loopCount++;
				}

				if (GetHealthPct() <= 0) {
					Instantiate (shockwave, myTransform.position, Quaternion.identity);
					phase = 5;
				}
				break;

			// Idle; the death sequence itself is started from OnTriggerEnter2D.
			case 5: //prepare boss to die
				break;
			}
		}

		// The three-second countdown starts only once isDead is set.
		if (isDead && pooledBullets) { //deactivate object when boss dies
			deathCounter -= Time.deltaTime;
		}
		if (deathCounter <= 0) {
			// Resets the camera in case the shake coroutine was still offsetting it.
			Camera.main.transform.position = new Vector3(0, 0, -10);
			gameObject.SetActive(false);
		}
	}

	private void OnTriggerEnter2D(Collider2D col) {
		// Player shots are ignored during dialogue and before pooling finishes.
		if (col.gameObject.tag == "PlayerBullet" && !showDialogue && pooledBullets) {
			// Values 5 to 9 of 0 to 9 count as hits, a 50% chance.
			int temp_crit = Random.Range(0, 10);

			if (phase == 4) {
				// In the last phase the range is -30 to 9, so only 5 of 40 values hit: 12.5%.
				temp_crit = Random.Range(-30, 10);
			}

			// Every colliding player bullet is moved to a fixed point, whether it hit or not.
			col.transform.position = new Vector3(-3.5f, 5.5f, 0);

			if (temp_crit > 4) {
				health -= col.GetComponent<bullet>().GetDamage();
				playerShootHitSource.Play ();

				// Death sequence: shake, clear bullets for score, effects, hide sprite and
				// collider so no further hits register, remove other enemies, award score, then
				// set isDead for Update's countdown.
				if (health <= 0) {
					StartCoroutine("ShakeCamera");
					StopCoroutine("ClearBullets");
					StartCoroutine("ClearBullets");
					finalDeathExplosionSource.Play();
					Instantiate (explosion, myTransform.position, Quaternion.identity);
					Instantiate (invertScreen, myTransform.position + new Vector3(2, 0, 0), Quaternion.identity);
					Instantiate (invertScreen, myTransform.position + new Vector3(-2, 0, 0), Quaternion.identity);
					Instantiate (invertScreen, myTransform.position + new Vector3(0, 2, 0), Quaternion.identity);
					Instantiate (invertScreen, myTransform.position + new Vector3(0, -2, 0), Quaternion.identity);

					for (int i = 0; i < 3; i++) {
						Instantiate (powerParticle, myTransform.position + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), 0), Quaternion.identity);
					}

					gameObject.GetComponent<SpriteRenderer>().enabled = false;
					gameObject.GetComponent<BoxCollider2D>().enabled = false;

					deathSound.Play();

					GameObject[] temp_Enemy = GameObject.FindGameObjectsWithTag("Enemy");
					for (int i = 0; i < temp_Enemy.Length; i++) { //erase all other enemies on death
						if (temp_Enemy[i].name != "Boss 1") {
							temp_Enemy[i].SetActive(false);
							Instantiate (miniExplosion, temp_Enemy[i].transform.position, Quaternion.identity);
						}
					}

					AddPlayerScore();
					isDead = true;
				}
				if (health > 0) {
					int num_temp = Random.Range (0, 10);

					// Only a roll of 9 spawns a hit effect, a 10% chance per damaging shot.
					if (num_temp >= 9) {
						Instantiate (hit[Random.Range(0, 3)], myTransform.position + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 1), Quaternion.identity);
					}
				}
			}
		}
	}

	public void SetHealth(int amount) {
		health = amount;
	}

	public float GetHealthPct() {
		// Example: 880 of 1100 gives 80, which meets the phase 0 threshold.
		return (health / maxHealth) * 100;
	}

	private void AddPlayerScore() {
		// Integer Random.Range awards 15000 to 24999.
		player.GetComponent<player>().AddScore(Random.Range(15000, 25000));
	}

	/// <summary>
	/// Uses the pool as a ring buffer: the index advances first, so after 249 it wraps to 0, and
	/// the slot is reused whether or not its bullet is still active. Scale is reset to 1 because
	/// earlier shots may have resized the slot.
	/// </summary>
	private void SetBullet(Vector3 pos, float rot, float speed, int type) {
		bulletCount++;
		if (bulletCount > 249) {
			bulletCount = 0;
		}

		bullet[bulletCount].SetActive(true);
		bullet[bulletCount].transform.position = pos;
		bullet[bulletCount].transform.localEulerAngles = new Vector3(0, 0, rot);
		bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
		bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
		bullet[bulletCount].transform.localScale = new Vector3(1, 1, 1);
	}

	/// <summary>
	/// Same ring-buffer step as the four-argument overload, but keeps the caller's scale.
	/// </summary>
	private void SetBullet(Vector3 pos, float rot, float speed, int type, Vector3 scale) {
		bulletCount++;
		if (bulletCount > 249) {
			bulletCount = 0;
		}

		bullet[bulletCount].SetActive(true);
		bullet[bulletCount].transform.position = pos;
		bullet[bulletCount].transform.localEulerAngles = new Vector3(0, 0, rot);
		bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
		bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
		bullet[bulletCount].transform.localScale = scale;
	}

	/// <summary>
	/// Jitters the camera by up to 0.2 units for 200 frames, then recentres it.
	/// </summary>
	IEnumerator ShakeCamera() {
		for (int i = 0; i < 200; i++) {
			Camera.main.transform.position = new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f), -10);
			yield return null;
		}
		Camera.main.transform.position = new Vector3(0, 0, -10);
	}

	/// <summary>
	/// Sweeps the pool in 10 batches of 25, one batch per frame, converting each active bullet into
	/// 100 to 999 points with a floating score label at its position.
	/// </summary>
	IEnumerator ClearBullets() {
		for (int j = 0; j < 10; j++) {
			for (int i = 0; i < 25; i++) {
				if (bullet[i + (j*25)].activeSelf) {
					bullet[i + (j*25)].SetActive(false);
					int temp_score = Random.Range(100, 1000);
					GameObject ts = Instantiate (scoreParticle, bullet[i + (j*25)].transform.position, Quaternion.identity) as GameObject;
					ts.GetComponent<score_text_fade>().SetScore(temp_score);
					player.GetComponent<player>().AddScore(temp_score);
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Creates one bullet per frame off screen at -100, -100, parents it under the BulletHolder
	/// object and deactivates it.
	/// </summary>
	IEnumerator PoolBullets() {
		for (int i = 0; i < 250; i++) {
			bullet[i] = Instantiate(bulletObject, new Vector3(-100, -100, 0), Quaternion.identity) as GameObject;
			bullet[i].transform.parent = GameObject.FindGameObjectWithTag("BulletHolder").transform;
			bullet[i].SetActive(false);
			yield return null;
		}
		pooledBullets = true;
	}

	/// <summary>
	/// Fades the text and background in at 1.5 alpha per second, about two thirds of a second, then
	/// checks once per frame for Space or Return. A key press fades the text out, advances to the
	/// next line and fades it back in. After the second advance the line is empty, so both text and
	/// background fade out while the music pitch rises toward 1.1, and clearing showDialogue starts
	/// the fight.
	/// </summary>
	IEnumerator Dialogue() {
		while (showDialogue) {
			while (dialogueText.color.a < 1) {
				dialogueText.color += new Color(0, 0, 0, 1.5f * Time.deltaTime);
				dialogueBackground.GetComponent<SpriteRenderer>().color += new Color(0, 0, 0, 1.5f * Time.deltaTime);
				yield return null;
			}
			if (Input.GetKeyDown (KeyCode.Space) || Input.GetKeyDown (KeyCode.Return)) {
				while (dialogueText.color.a > 0) {
					dialogueText.color -= new Color(0, 0, 0, 1.5f * Time.deltaTime);
					yield return null;
				}
				dialogueCounter++;
				switch (dialogueCounter) {
				case 0:
					break;
				case 1:
					dialogueText.text = "And it's much bigger\nthan all the others.";
					break;
				case 2:
					dialogueText.text = "";
					break;
				}
				while (dialogueText.color.a < 1) {
					dialogueText.color += new Color(0, 0, 0, 1.5f * Time.deltaTime);
					yield return null;
				}
			}
			if (dialogueCounter == 2) {
				while (dialogueText.color.a > 0) {
					dialogueText.color -= new Color(0, 0, 0, 1.5f * Time.deltaTime);
					dialogueBackground.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, 1.5f * Time.deltaTime);
					if (Camera.main.GetComponent<AudioSource>().pitch < 1.1f) {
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
