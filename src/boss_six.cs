using UnityEngine;
using System.Collections;

/// <summary>
/// Final boss. Update only runs attack phases once the pool is filled and the intro dialogue has
/// closed; phase advances on health percentage thresholds (85, 60, 50, 35, 20, 10, 0) and each
/// switch case must reset the state it reuses (shootTimer, temp_value, loopCount, movePos).
/// </summary>
public class boss_six : MonoBehaviour {
	public GameObject bulletObject;
	public GameObject blackHole;
	public GameObject shipExplosion;
	public GameObject shockwave;
	public GameObject invertScreen;
	public GameObject powerParticle;
	public GameObject shootParticle;
	public GameObject scoreParticle;
	public GameObject redLaser;
	public GameObject[] hit;
	public GameObject[] powerUp;
	public AudioClip deathSound;
	public AudioClip shootSound;
	public AudioClip laserSound;
	public AudioClip playerShootHitSound;
	public AudioClip finalDeathExplosionSound;
	private Transform myTransform;
	private int gameDifficulty;
	private int bulletCount;
	private int phase;
	private int loopCount;
	private float health;
	private float maxHealth;
	private float shootTimer;
	private float moveSpeed;
	private float deathTimer;
	private float temp_value;
	private float temp_value2;
	private GameObject[] bullet;
	private GameObject player;
	private Vector3 movePos;
	private bool isDead;
	private bool pooledBullets;
	private AudioSource deathSoundSource;
	private AudioSource shootSoundSource;
	private AudioSource laserSoundSource;
	private AudioSource playerShootHitSoundSource;
	private AudioSource finalDeathExplosionSoundSource;
	public GUIText dialogueText;
	public GameObject dialogueBackground;
	private int dialogueCounter;
	private bool showDialogue;

	// Use this for initialization
	void Start () {
		//Set all the variables to the GameObjects of the game
		myTransform = gameObject.transform;
		gameDifficulty = GameObject.FindGameObjectWithTag("LevelSwitcher").GetComponent<game_difficulty>().GetDifficulty();
		isDead = false;
		phase = 0;
		loopCount = 0;
		moveSpeed = 0.75f;
		deathTimer = 3f;
		shootTimer = 2f;
		temp_value = 0f;
		temp_value2 = 1f;
		// Pool size of 1000 is assumed everywhere: every loop over bullet uses 1000, SetBullet
		// wraps at 999 and ClearBullets walks 10 x 100. Changing it means changing all of those.
		bullet = new GameObject[1000];
		
		// PoolBullets yields each frame, so this call only fills the first 10 slots before
		// returning; the rest of the array stays null until the coroutine finishes about 100
		// frames later. Everything that indexes bullet is gated on pooledBullets for that reason.
		StartCoroutine("PoolBullets");
		
		// pooledBullets is set false after StartCoroutine on purpose; the coroutine's first step
		// ends at a yield, so it cannot have set the flag true yet.
		pooledBullets = false;
		bulletCount = 0;
		
		deathSoundSource = gameObject.AddComponent<AudioSource>();//Set the AudioSource of deathSound
		shootSoundSource = gameObject.AddComponent<AudioSource>();//Set the AudioSource of shootSound
		laserSoundSource = gameObject.AddComponent<AudioSource>();//Set the AudioSource of laserSound
		playerShootHitSoundSource = gameObject.AddComponent<AudioSource>();//Set the AudioSource of playerShootHitSound
		finalDeathExplosionSoundSource = gameObject.AddComponent<AudioSource>();//Set the AudioSource of finalDeathExplosionSound
		dialogueText.text = "The armada's mothership\nslowly approaches.";
		dialogueBackground.transform.position = new Vector3(0f, -2.97f, 0f);
		dialogueCounter = 0;
		showDialogue = true;
		
		//Set the clips of the audio sources
		deathSoundSource.clip = deathSound;
		shootSoundSource.clip = shootSound;
		laserSoundSource.clip = laserSound;
		playerShootHitSoundSource.clip = playerShootHitSound;
		finalDeathExplosionSoundSource.clip = finalDeathExplosionSound;
		
		movePos = new Vector3(0f, 4f, 0f);
		
		//Set the player GameObject
		player = GameObject.FindGameObjectWithTag("Player");
		// Health scales with the player's power: at 50% power or more it is power x 100 (for
		// example 80% gives 8000); below that it is fixed at 5000, which is what 50% would give,
		// so health never starts under 5000.
		if (player.GetComponent<player>().GetPowerPct() < 50f) {//Make sure the boss's health isn't too low
			health = maxHealth = 5000f;
		}
		else {
			health = maxHealth = player.GetComponent<player>().GetPowerPct()*100f;
		}
		
		//Destroy all active enemies and make explosions on all of them
		GameObject[] found = GameObject.FindGameObjectsWithTag("Enemy");
		
		for (int i = 0; i < found.Length; i++) {
			// The boss itself is tagged Enemy, so it is skipped by name; renaming the GameObject
			// from "Boss 6" would make it disable itself here.
			if (found[i].name != "Boss 6") {
				found[i].SetActive(false);
				Instantiate(shipExplosion, found[i].transform.position, Quaternion.identity);
			}
		}
		
		// StopCoroutine before StartCoroutine on a string name keeps only one shake running, so
		// two shakes don't fight over the camera position.
		StopCoroutine("ShakeCamera");
		StartCoroutine("ShakeCamera");//Start the screen shaking
		StartCoroutine("Dialogue");
	}
	
	// Update is called once per frame
	void Update () {
		// Movement, shooting and bullet upkeep all pause while the dialogue is shown or the pool
		// is still filling; the boss also stops acting once dead.
		if (!isDead && pooledBullets && !showDialogue) {//Make sure the boss is alive and all bullets are pooled
			//Move the boss across the screen based on where movePos points
			myTransform.position = Vector3.Lerp(myTransform.position, movePos, moveSpeed*Time.deltaTime);
			shootTimer -= Time.deltaTime;//Count down the shooting timer
			
			switch (phase) {//Run through the code for each phase of battle
				
				case 0:
					if (shootTimer <= 0f) {//If the boss can shoot
						for (int i = 0; i < 7; i++) {
							//Shoot bullets of type 6 in a circle
							SetBullet(myTransform.position, RotateToPlayer()-90f+30*i, 0f, 6, new Vector3(2f, 2f, 1f));
						}
						shootSoundSource.Play();//Play the shoot sound
						Instantiate(shootParticle, myTransform.position, Quaternion.identity);//Make a shoot particle
						loopCount++;//Count on boss's shooting loop
						if (loopCount >= 10) {//Move to a new spot if the shooting loop is done
							shootTimer = 1f;
							loopCount = 0;
							movePos = new Vector3(Random.Range(-2f, 2f), Random.Range(2f, 4f), 0f);
						}
						else {
							shootTimer = 0.1f;
						}
					}
					
					for (int i = 0; i < 1000; i++) {
						if (bullet[i].activeSelf) {//Make sure the bullet is active
							if (bullet[i].GetComponent<bullet>().GetBulletType() == 6) {
								// Growth per frame is 0.1 x (3 - difficulty): 0.3 on easy, 0.1 on
								// hard. This is per frame, not per second, so the split time
								// depends on frame rate.
								bullet[i].GetComponent<bullet>().AddSpeed(0.1f*(3-gameDifficulty));
								// Once a type 6 bullet reaches speed 6 it is replaced by a
								// three-way spread of type 0 aimed at the player (-20, 0, +20
								// degrees).
								if (bullet[i].GetComponent<bullet>().GetSpeed() >= 6f) {//If the bullet is too fast
									Instantiate(shipExplosion, bullet[i].transform.position, Quaternion.identity);
									
									for (int m = 0; m < 3; m++) {
										//Shoot out three new bullets of type 0 spread towards the player
										SetBullet(bullet[i].transform.position, RotateToPoint(player.transform.position, bullet[i].transform.position)-20+m*20, 5f, 0);
									}
									bullet[i].SetActive(false);//Inactivate it
								}
							}
							// Type 0 bullets shrink each second by 1 unit until their x scale
							// falls under 0.5; the check runs before the subtraction, so scale can
							// end a little below 0.5.
							if (bullet[i].GetComponent<bullet>().GetBulletType() == 0) {//If the bullet is of laser type
								if (bullet[i].transform.localScale.x >= 0.5f) {//Reduce the size
									bullet[i].transform.localScale -= new Vector3(1f*Time.deltaTime, 1f*Time.deltaTime, 0f);
								}
							}
						}
					}
					
					// Every phase change starts ClearBullets, which turns on-screen bullets into
					// score, and drops one of the first three powerUp prefabs; powerUp must hold
					// at least 3 entries.
					if (GetHealthPct() <= 85f) {//Move to a new phase
						StopCoroutine("ClearBullets");
						StartCoroutine("ClearBullets");
						Instantiate(powerUp[Random.Range(0, 3)], myTransform.position, Quaternion.identity);
						Instantiate(shockwave, myTransform.position, Quaternion.identity);
						movePos = new Vector3(0f, 4f, 0f);
						moveSpeed = 2f;
						shootTimer = 1f;
						temp_value = 0f;
						phase++;
					}
				break;
				
				case 1:
					if (shootTimer <= 0) {//If shooting's done
						//Set the three vectors of the main pods and make shooting particles on them
						Vector3 temp = new Vector3(3f * Mathf.Sin(1f * Time.time), 4f, 0f);
						Instantiate(shootParticle, temp, Quaternion.identity);
						Vector3 temp2 = new Vector3(3f * Mathf.Sin(0.5f * Time.time), 3f, 0f);
						Instantiate(shootParticle, temp2, Quaternion.identity);
						Vector3 temp3 = new Vector3(3f * -Mathf.Sin(1f * Time.time), 2f, 0f);
						Instantiate(shootParticle, temp3, Quaternion.identity);
						
						if (loopCount%3 == 0) {//Make an interval of bullet shooting
							for (int i = 0; i < 4; i++) {
								//Make bullets of type 6 in a spinning circle from the first pod
								SetBullet(temp, temp_value+i*90, 0f, 6);
							}
						}
						// loopCount is never negative here, so the -5 check always holds; the
						// pattern fires when loopCount%10 is 0..5, six shots out of every ten.
						if (GetHealthPct() <= 80f && loopCount%10 <= 5 && loopCount%10 >= -5) {//Make an interval of bullet shooting
							for (int i = 0; i < 3; i++) {
								//Make bullets of type 0 from the second pod, aimed at the player
								//Make them bigger than normal
								SetBullet(temp2, RotateToPoint(player.transform.position, temp2)-25f+i*25, 5f, 0, new Vector3(0.33f, 2f, 1f));
							}
						}
						if (GetHealthPct() <= 70f) {
							for (int i = 0; i < 2; i++) {
								//Make bullets of type 2 randomly, from the last pod
								SetBullet(temp3, Random.Range(0, 360), Random.Range(1.5f, 3.5f), 2);
							}
						}
						// Only normal and hard difficulty add these; count is 2 + difficulty, so 3
						// on normal and 4 on hard.
						if (gameDifficulty > 0 && loopCount%10 == 0) {
							for (int i = 0; i < 2+gameDifficulty; i++) {
								//Make bullets of type 4 near the boss's feet. They are larger than normal
								SetBullet(myTransform.position, Random.Range(135, 225), 2f, 4, new Vector3(1.5f, 1.5f, 1f));
							}
						}
						// On easy (difficulty 0) this adds nothing, so the four-way type 6 circle
						// keeps the same angle.
						temp_value += 13*gameDifficulty;//Make each circle start at a slightly different angle
						shootTimer = 0.1f;//Set the duration until the next shooting
						shootSoundSource.Play();//Play the shooting sound
						if (gameDifficulty == 2) {
							Instantiate(shootParticle, myTransform.position, Quaternion.identity);
						}
						loopCount++;//Count on the looping of the shooting sequence
						if (loopCount%15 == 0) {
							movePos = new Vector3(Random.Range(-1.5f, 1.5f), Random.Range(3f, 4f), 0f);
						}
					}
					for (int i = 0; i < 1000; i++) {
						if (bullet[i].activeSelf) {
							if (bullet[i].GetComponent<bullet>().GetBulletType() == 6) {//If the bullet is larger
								bullet[i].GetComponent<bullet>().AddSpeed(0.025f);//Speed it up
							}
						}
					}//Move to the next phase
					// temp_value is reset because phase 2 uses it as its own rotating start angle
					// from 0.
					if (GetHealthPct() <= 60f) {
						StopCoroutine("ClearBullets");
						StartCoroutine("ClearBullets");
						Instantiate(powerUp[Random.Range(0, 3)], myTransform.position, Quaternion.identity);
						Instantiate(shockwave, myTransform.position, Quaternion.identity);
						phase++;
						temp_value = 0f;
						loopCount = 0;
					}
					break;
					
					case 2:
						if (shootTimer <= 0f) {//If shooting is done
							for (int i = 0; i < 6; i++) {
								//Make bullets of type 6 in a circle from the boss
								SetBullet(myTransform.position, temp_value+60*i, 0f, 6);
							}
							temp_value += 7f;//Make each circle start at a slightly different angle
							shootSoundSource.Play();
							Instantiate(shootParticle, myTransform.position, Quaternion.identity);
							loopCount++;
							// Burst length grows with difficulty: 10, 18 or 26 shots before a 1
							// second pause and a move.
							if (loopCount >= 10 + gameDifficulty*8) {//Make the boss move if it finished shooting
								shootTimer = 1f;
								loopCount = 0;
								movePos = new Vector3(Random.Range(-2f, 2f), Random.Range(2f, 4f), 0f);
							}
							else {
								if (gameDifficulty == 0) {
									shootTimer = 0.1f;
								}
								if (gameDifficulty == 1) {
									shootTimer = 0.1f;
								}
								if (gameDifficulty == 2) {
									shootTimer = 0.1f;
								}
							}
						}
						for (int i = 0; i < 1000; i++) {
							if (bullet[i].activeSelf) {
								if (bullet[i].GetComponent<bullet>().GetBulletType() == 6) {
									bullet[i].GetComponent<bullet>().AddSpeed(0.1f*(gameDifficulty+1));//Speed up the bullets
									// Split speed is 4 + difficulty. The split only spawns
									// children below y 4, but the parent is deactivated either way
									// so off-top bullets don't keep splitting.
									if (bullet[i].GetComponent<bullet>().GetSpeed() >= 4+gameDifficulty) {//If the bullet has sped up enough
										//Make more bullets now if it is in the battle area
										if (bullet[i].transform.position.y <= 4f) {
											Instantiate(shootParticle, bullet[i].transform.position, Quaternion.identity);
										
											for (int m = 0; m < 2; m++) {
												//Make bullets of type 7 to the left and right of it
												SetBullet(bullet[i].transform.position, bullet[i].transform.localEulerAngles.z-45f+m*90,  3f, 7);
											}
											//Make a slow bullet of type 9 forward from it
											SetBullet(bullet[i].transform.position, bullet[i].transform.localEulerAngles.z, 1f, 9);
										}
										bullet[i].SetActive(false);//Deactivate the current bullet
									}
								}
								// This sweep disables any active bullet of any type above y 4.25,
								// not only type 6.
								if (bullet[i].transform.position.y > 4.25f) {//Move bullets away if they are too far up
									bullet[i].SetActive(false);
								}
							}
						}
					
						if (GetHealthPct() <= 50f) {//Move to the next phase
							StopCoroutine("ClearBullets");
							StartCoroutine("ClearBullets");
							Instantiate(powerUp[Random.Range(0, 3)], myTransform.position, Quaternion.identity);
							Instantiate(shockwave, myTransform.position, Quaternion.identity);
							temp_value = 0f;
							phase++;
						}
					break;
					case 3:
						if (shootTimer <= 0f) {
							//Make four vectors circulating the player
							Vector3 temp = new Vector3(1f*Mathf.Sin(Time.time)+player.transform.position.x, 1f*-Mathf.Cos(Time.time)+player.transform.position.y,0f);
							Instantiate(shootParticle, temp, Quaternion.identity);
							Vector3 temp2 = new Vector3(1f*Mathf.Sin(Time.time+1.55f)+player.transform.position.x, 1f*-Mathf.Cos(Time.time+1.55f)+player.transform.position.y,0f);
							Instantiate(shootParticle, temp2, Quaternion.identity);
							Vector3 temp3 = new Vector3(1f*Mathf.Sin(Time.time+3.1f)+player.transform.position.x, 1f*-Mathf.Cos(Time.time+3.1f)+player.transform.position.y,0f);
							Instantiate(shootParticle, temp3, Quaternion.identity);
							Vector3 temp4 = new Vector3(1f*Mathf.Sin(Time.time+4.65f)+player.transform.position.x, 1f*-Mathf.Cos(Time.time+4.65f)+player.transform.position.y,0f);
							Instantiate(shootParticle, temp4, Quaternion.identity);
						
							for (int i = 0; i < 1+gameDifficulty; i++) {
								//Make many bullets of type 6 from each of the four vectors
								SetBullet(temp, RotateToPoint(temp, player.transform.position), 1f+temp_value+i, 6);
								SetBullet(temp2, RotateToPoint(temp2, player.transform.position), 1f+temp_value+i, 6);
								SetBullet(temp3, RotateToPoint(temp3, player.transform.position), 1f+temp_value+i, 6);
								SetBullet(temp4, RotateToPoint(temp4, player.transform.position), 1f+temp_value+i, 6);
							}
							if (loopCount%10 >= -5 && loopCount%10 <= 5) {
								for (int i = 0; i < 5; i++) {
									//Make bullets of type 2 from the boss in a spread towards the player
									SetBullet(myTransform.position, RotateToPoint(player.transform.position, myTransform.position)-30+i*15, 3f, 2);
								}
							}
							shootTimer = 0.5f;
							shootSoundSource.Play();
							loopCount++;//Count up the looping of the shooting sequence
							// Every 20 shots, all type 0 bullets (including bounced type 6 ones)
							// are re-aimed at the player's current position.
							if (loopCount%20 == 0) {//Make the boss move if it is done shooting
								StopCoroutine("LightShakeCamera");
								StartCoroutine("LightShakeCamera");
								Instantiate(shockwave, player.transform.position, Quaternion.identity);
								for (int m = 0; m < 1000; m++) {
									if (bullet[m].activeSelf) {
										if (bullet[m].GetComponent<bullet>().GetBulletType() == 0) {
											//Make laser style bullets go at the player
											bullet[m].transform.localEulerAngles = new Vector3(0f,0f,RotateToPoint(bullet[m].transform.position, player.transform.position));
										}
									}
								}
								
								temp_value ++;
								movePos = new Vector3(Random.Range(-2f, 2f), Random.Range(3f, 4f), 0f);
							}
						}
						for (int i = 0; i < 1000; i++) {
							if (bullet[i].activeSelf) {
								if (bullet[i].GetComponent<bullet>().GetBulletType() == 6) {//If the bullet is the larger style bullet
									// At the side walls a type 6 bullet mirrors its angle and
									// becomes type 0, so it bounces once and then gets re-aimed by
									// the code above.
									if (bullet[i].transform.position.x < -3.5f) {//Bounce it around on screen
										bullet[i].transform.localEulerAngles = new Vector3(0f,0f,bullet[i].transform.localEulerAngles.z*-1f);
										bullet[i].GetComponent<bullet>().SetBulletType(0);
									}
									if (bullet[i].transform.position.x > 3.5f) {
										bullet[i].transform.localEulerAngles = new Vector3(0f,0f,bullet[i].transform.localEulerAngles.z*-1f);
										bullet[i].GetComponent<bullet>().SetBulletType(0);
									}
								}
							}
						}
						if (GetHealthPct() <= 35f) {//Move to the next phase
							StopCoroutine("ClearBullets");
							StartCoroutine("ClearBullets");
							Instantiate(powerUp[Random.Range(0, 3)], myTransform.position, Quaternion.identity);
							Instantiate(shockwave, myTransform.position, Quaternion.identity);
							movePos = new Vector3(0f, 3f, 0f);
							shootTimer = 1f;
							loopCount = 0;
							phase++;
						}
					break;
					case 4:
						if (shootTimer <= 0f) {//If the boss can shoot
							for (int i = 0; i < 3; i++) {
								//Make bullets of type 6 in a circle, spinning in a different direction
								SetBullet(myTransform.position, temp_value+i*120, 0f, 6, new Vector3(2f, 2f, 1f));
							}
							temp_value += 12f;//Increment the starting angle of the bullet direction each circle
							shootSoundSource.Play();//Play the shooting sound
							Instantiate(shootParticle, myTransform.position, Quaternion.identity);//Make a shooting particle
							loopCount++;//Count on boss's shooting loop
							// The first 10 shots come one per second, then every 0.1 s until
							// loopCount passes 50 and resets, which starts the slow stretch again.
							if (loopCount > 10) {//Shoot faster after the first few loops
								shootTimer = 0.1f;
								if (loopCount > 50) {
									loopCount = 0;
								}
							}
							else {
								shootTimer = 1f;
							}
							if (loopCount%5 == 0) {
								movePos = new Vector3(Random.Range(-2f, 2f), Random.Range(2f, 4f), 0);
							}
						}
						for (int i = 0; i < 1000; i++) {
							if (bullet[i].activeSelf) {//Make sure the bullet is active
								// In this phase every active bullet accelerates by 0.05 per frame,
								// not only type 6.
								bullet[i].GetComponent<bullet>().AddSpeed(0.05f);
								if (bullet[i].GetComponent<bullet>().GetBulletType() == 6) {
									if (bullet[i].GetComponent<bullet>().GetSpeed() >= 3f) {//If the bullet is too fast
										for (int m = 0; m < 5; m++) {
											//Shoot out five new bullets of type 0, one slightly slower and one
											//slightly faster
											SetBullet(bullet[i].transform.position, RotateToPoint(player.transform.position, bullet[i].transform.position)-20+m*10, 0f, 0, new Vector3(0.25f, 1f, 1f));
											if (gameDifficulty == 2) {
												SetBullet(bullet[i].transform.position, RotateToPoint(player.transform.position, bullet[i].transform.position)-20+m*10, 0.5f, 1, new Vector3(0.25f, 1f, 1f));
											}
										}
										Instantiate(shootParticle, bullet[i].transform.position, Quaternion.identity);//Make a shooting particle
									
										bullet[i].SetActive(false);//Inactivate it
									}
								}
							}
						}
						if (GetHealthPct() <= 20f) {//Move to the next phase
							StopCoroutine("ClearBullets");
							StartCoroutine("ClearBullets");
							Instantiate(powerUp[Random.Range(0, 3)], myTransform.position, Quaternion.identity);
							Instantiate(shockwave, myTransform.position, Quaternion.identity);
							shootTimer = 1f;
							movePos = new Vector3(0f, 3f, 0f);
							temp_value = 0f;
							phase++;
						}
					break;
					case 5:
						if (shootTimer <= 0f) {
							float size = Random.Range(0.5f, 2.5f);
							Vector3 temp = new Vector3(1f * Mathf.Sin(Time.time) + myTransform.position.x, 1f * -Mathf.Cos(Time.time) + myTransform.position.y, 0f);
							Vector3 temp2 = new Vector3(2f * -Mathf.Sin(Time.time) + myTransform.position.x, 2f * -Mathf.Cos(Time.time) + myTransform.position.y, 0f);
							Vector3 temp3 = new Vector3(3f * Mathf.Sin(Time.time) + myTransform.position.x, 1f * Mathf.Cos(Time.time) + myTransform.position.y, 0f);
							Vector3 temp4 = new Vector3(4f * -Mathf.Sin(Time.time) + myTransform.position.x, 1.5f * -Mathf.Cos(Time.time) + myTransform.position.y, 0f);
							Vector3 temp5 = new Vector3(5f * Mathf.Sin(Time.time) + myTransform.position.x, 1f * -Mathf.Cos(Time.time) + myTransform.position.y, 0f);
							Instantiate(shootParticle, temp, Quaternion.identity);
							Instantiate(shootParticle, temp2, Quaternion.identity);
							Instantiate(shootParticle, temp3, Quaternion.identity);
							Instantiate(shootParticle, temp4, Quaternion.identity);
							Instantiate(shootParticle, temp5, Quaternion.identity);
							if (GetHealthPct() <= 18f) {
								for (int i = 0; i < 2; i++) {
									SetBullet(temp, temp_value+i*180,  3f, 0);
								}
								if (loopCount%5 == 0) {
									SetBullet(temp2, RotateToPoint(player.transform.position, temp2), 3f, 7, new Vector3(0.25f, 1.5f, 1f));
								}
							}
							if (GetHealthPct() <= 15f) {
								SetBullet(temp3, Random.Range(0, 360), Random.Range(1, 4), 2, new Vector3(size, size, 1f));
							}
							if (GetHealthPct() <= 10f && loopCount%3 == 0) {
								SetBullet(temp4, 180, 3f, 6);
								SetBullet(temp5, 180, 3f, 6);
							}
							// All five groups aim using temp's angle, not each point's own, so
							// they fire in parallel rather than each at the player.
							if (gameDifficulty == 2 && loopCount%10 == 0 && GetHealthPct() <= 8f) {
								for (int i = 0; i < 4; i++) {
									SetBullet(temp, RotateToPoint(player.transform.position, temp)+i*90, 2.5f, 4, new Vector3(2f, 2f, 1f));
									SetBullet(temp2, RotateToPoint(player.transform.position, temp)+i*90, 2.5f, 4, new Vector3(2f, 2f, 1f));
									SetBullet(temp3, RotateToPoint(player.transform.position, temp)+i*90, 2.5f, 4, new Vector3(2f, 2f, 1f));
									SetBullet(temp4, RotateToPoint(player.transform.position, temp)+i*90, 2.5f, 4, new Vector3(2f, 2f, 1f));
									SetBullet(temp5, RotateToPoint(player.transform.position, temp)+i*90, 2.5f, 4, new Vector3(2f, 2f, 1f));
								}
							}
							if (loopCount%5 == 1) {
								for (int i = 0; i < 5; i++) {
									SetBullet(myTransform.position, RotateToPoint(player.transform.position, myTransform.position)-30+i*15, 3f, 2, new Vector3(0.66f, 0.66f, 1f));
								}
							}
							temp_value += 12f;
							shootTimer = 0.1f;
							shootSoundSource.Play();
							Instantiate(shootParticle, myTransform.position, Quaternion.identity);
							loopCount++;
						}
						// Entering the final phase moves the player to the centre and freezes
						// them, sends the boss off screen to y 10, and adds 750 health so the
						// phase 6 check at 0% has health to burn through.
						if (GetHealthPct() <= 10f) {
							StopCoroutine("ClearBullets");
							StartCoroutine("ClearBullets");
							Instantiate(powerUp[Random.Range(0, 3)], myTransform.position, Quaternion.identity);
							Instantiate(shockwave, myTransform.position, Quaternion.identity);
							Instantiate(blackHole, new Vector3(0f, 0f, 0f), Quaternion.identity);
							player.transform.position = new Vector3(0f, 0f, 0f);
							shootTimer = 0f;
							movePos = new Vector3(0f, 10f, 0f);
							// In phase 6 temp_value is the explosion interval in shots: starts at
							// 30 and drops by 1 every 20 shots, down to 10.
							temp_value = 30f;
							loopCount = 0;
							phase++;
							health += 750f;
							player.GetComponent<player>().SetFreezeMovement(true);//Make the player stay still
						}
					break;
					case 6:
						if (shootTimer <= 0) {
							//Make vectors in four different parts of the screen
							Vector3 temp = new Vector3(3f, 3f, 0f);
							Vector3 temp2 = new Vector3(-3f, -3f, 0f);
							Vector3 temp3 = new Vector3(-3f, 3f, 0f);
							Vector3 temp4 = new Vector3(3f, -3f, 0f);
							Instantiate(shootParticle, temp, Quaternion.identity);
							Instantiate(shootParticle, temp2, Quaternion.identity);
							Instantiate(shootParticle, temp3, Quaternion.identity);
							Instantiate(shootParticle, temp4, Quaternion.identity);
							shootTimer = 0.1f;
							Instantiate(shootParticle, myTransform.position, Quaternion.identity);
							loopCount++;
						
							if (loopCount < 25 && loopCount%5 == 0) {
								for (int m = 0; m < 24; m++) {
									//Make bullets of type 6 in a large circle formation around the center of the screen
									SetBullet(new Vector3(Mathf.Sin(m*0.26f), -Mathf.Cos(m*0.26f), 0f), m*15, -0.5f, 6);
								}
							}
							// The player is frozen for the first 30 shots, about 3 seconds at 0.1
							// s apart.
							if (loopCount == 30) {
								player.GetComponent<player>().SetFreezeMovement(false);//Let the player move again
							}
							if (loopCount == 100) {//Stop the boss
								movePos = new Vector2(0f, 4f);
							}
							if (loopCount > 45 && loopCount%10 == 0) {
								for (int i = 0; i < 5; i++) {
									//Make bullets of type 2 at the player
									SetBullet(myTransform.position, RotateToPlayer()-50+i*25, 3f, 2);
								}
							}
							for (int i = 0; i < 4; i++) {
								//Make bullets of type 13 from the four vectors
								SetBullet(temp, RotateToPoint(new Vector3(0f, 0f, 0f), temp)-45*temp_value2+i*(30*temp_value2), 3f, 13, new Vector3(0.5f, 1.5f, 1f));
							}
							for (int i = 0; i < 4; i++) {
								SetBullet(temp2, RotateToPoint(new Vector3(0f, 0f, 0f), temp2)-45*temp_value2+i*(30*temp_value2), 3f, 13, new Vector3(0.5f, 1.5f, 1f));
							}
							for (int i = 0; i < 4; i++) {
								SetBullet(temp3, RotateToPoint(new Vector3(0f, 0f, 0f), temp3)-45*temp_value2+i*(30*temp_value2), 3f, 13, new Vector3(0.5f, 1.5f, 1f));
							}
							for (int i = 0; i < 4; i++) {
								SetBullet(temp4, RotateToPoint(new Vector3(0f, 0f, 0f), temp4)-45*temp_value2+i*(30*temp_value2), 3f, 13, new Vector3(0.5f, 1.5f, 1f));
							}
							shootSoundSource.Play();//Play the shooting sound
						
							if (loopCount < 75) {
								temp_value2 += Time.deltaTime;//Make the bullets spin faster
							}
							if (loopCount > 45 && loopCount < 100 && loopCount%10 == 0) {//Make the boss move
								movePos = new Vector2(Random.Range(-2f, 2f), Random.Range(3f, 4f));
							}
							// Mixed int and float modulo; with temp_value a whole number from 30
							// down to 10 this is true every temp_value shots.
							if (loopCount%temp_value == 0) {//Make an explosion after a shot is done
								Vector3 explosionPos = new Vector3(4f*Mathf.Sin(Random.Range(0, 100)), 4f*-Mathf.Cos(Random.Range(0, 100)), 0f);//Determine its position
								Instantiate(shockwave, explosionPos, Quaternion.identity);
								Instantiate(shipExplosion, explosionPos, Quaternion.identity);
								deathSoundSource.Play();
							
								for (int m = 0; m < 1000; m++) {//Count through all the bullets
									if (bullet[m].activeSelf) {
										if (bullet[m].GetComponent<bullet>().GetBulletType() == 13) {//Get the ones that should be affected
											float temp_distance = Mathf.Sqrt(Mathf.Pow(explosionPos.x - bullet[m].transform.position.x, 2f)+Mathf.Pow(explosionPos.y - bullet[m].transform.position.y, 2f));
											// Type 13 bullets within 1, 1.5 or 2 units of the
											// blast (by difficulty) are stopped, turned to a
											// random heading and made type 0, which the loop below
											// then speeds up by 4 per second.
											if (temp_distance < 1f + 0.5f*gameDifficulty) {//Determine if the bullet should change
												bullet[m].transform.localEulerAngles = new Vector3(0, 0, Random.Range(0, 360));
												bullet[m].GetComponent<bullet>().SetBulletType(0);
												bullet[m].GetComponent<bullet>().SetSpeed(0f);
											}
										}
									}
								}
							}
							if (loopCount%20 == 0 && temp_value > 10) {//Make explosions occur faster over time, up to a limit
								temp_value--;
							}
						}
					
						for (int i = 0; i < 1000; i++) {
							if (bullet[i].activeSelf) {//Make sure the bullet is active
								if (bullet[i].GetComponent<bullet>().GetBulletType() == 0) {//Find the bullets to accelerate
									bullet[i].GetComponent<bullet>().AddSpeed(4f*Time.deltaTime);
								}
							}
						}
						if (GetHealthPct() <= 0f) {//Move to the next phase
							StopCoroutine("ClearBullets");
							StartCoroutine("ClearBullets");
							Instantiate(powerUp[Random.Range(0, 3)], myTransform.position, Quaternion.identity);
							Instantiate(shockwave, myTransform.position, Quaternion.identity);
							phase++;
						}
					break;
			}
		}
		
		// After death the object stays active for deathTimer seconds so its coroutines (shake,
		// bullet clearing) can run before SetActive(false) stops them; the shake is longer, so
		// the camera is put back here.
		if (isDead && pooledBullets) {//Make sure the boss is dead
			deathTimer -= Time.deltaTime;//Count down deathTimer
			if (deathTimer <= 0f) {//If the boss has been dead long enough
				Camera.main.transform.position = new Vector3(0,0,-10);
				gameObject.SetActive(false);//Inactivate the boss GameObject
			}
		}
	}
	
	void OnTriggerEnter2D(Collider2D col) {//Collider for the boss
		// Hits are ignored during dialogue and pool filling, so the boss cannot lose health before
		// the fight starts.
		if (col.gameObject.tag == "PlayerBullet" && !showDialogue && pooledBullets) {//If a player bullet collides with the boss
			int hit_effect = Random.Range(0, 10);
			// The bullet is moved off screen instead of disabled; it is expected to be handled by
			// its own out-of-bounds logic.
			col.transform.position = new Vector3(-3.5f, 5.5f, 0f);//Deactivate the bullet
			// Random.Range(0, 10) gives 0..9, so 6 of 10 hits do damage and 4 are ignored.
			if (hit_effect > 3) {//Randomly determine whether or not the bullet damages the boss
				health -= col.GetComponent<bullet>().GetDamage();//Take away health from the boss
				int sound_hit = Random.Range(0, 10);
				
				if (sound_hit > 8) {
					playerShootHitSoundSource.Play();
				}
				
				// Health can fall below 0, and Update's phase 6 check at 0% also relies on that;
				// this block is the only place isDead is set.
				if (health <= 0) {//If the boss is out of health
					StartCoroutine("ShakeCamera");
					StopCoroutine("ClearBullets");
					StartCoroutine("ClearBullets");
					finalDeathExplosionSoundSource.Play();
					Instantiate(blackHole, myTransform.position, Quaternion.identity);//Make a black hole
					Instantiate(invertScreen, myTransform.position + new Vector3(2f, 0f, 0f), Quaternion.identity);
					Instantiate(invertScreen, myTransform.position + new Vector3(-2f, 0f, 0f), Quaternion.identity);
					Instantiate(invertScreen, myTransform.position + new Vector3(0f, 2f, 0f), Quaternion.identity);
					Instantiate(invertScreen, myTransform.position + new Vector3(0f, -2f, 0f), Quaternion.identity);
					for (int i = 0; i < 3; i++) {//Make some quick explosions
						Instantiate(powerParticle, myTransform.position + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), 0f), Quaternion.identity);
					}
					gameObject.GetComponent<SpriteRenderer>().enabled = false;//Inactivate the boss graphics
					gameObject.GetComponent<BoxCollider2D>().enabled = false;//Inactivate the boss collider
					deathSoundSource.Play();//Play the death sound
				
					//Destroy all currently active enemies and make explosions on them
					GameObject[] found = GameObject.FindGameObjectsWithTag("Enemy");
				
					for (int i = 0; i < found.Length; i++) {
						if (found[i].name != "Boss 6") {//Make sure not to affect the boss
							found[i].SetActive(false);
							Instantiate(shipExplosion, found[i].transform.position, Quaternion.identity);
						}
					}
					
					AddPlayerScore();//Add a score to the player
					isDead = true;//Prove that the boss is dead
					
					// The flag is recorded when GetContinue returns 3 or more; its meaning comes
					// from the player class.
					if (player.GetComponent<player>().GetContinue() >= 3) {
						PlayerPrefs.SetInt("Beat Without Dying",1);
					}
				}
				if (health > 0) {//If the boss is still alive
					int hit_chance = Random.Range(0, 10);//Find out whether the boss succeeded in dodging the bullet
					// Only a value of 9 shows the effect, so 1 in 10 of damaging hits; hit needs
					// at least 3 entries.
					if (hit_chance >= 9) {
						Instantiate(hit[Random.Range(0, 3)], myTransform.position + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 1f), Quaternion.identity);//Show the dodge effect
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Sets current health only; maxHealth and so the percentage base stay unchanged.
	/// </summary>
	public void SetHealth(int amount) {
		health = amount;
	}
	
	public float GetHealthPct() {
		// Percentage of the starting health; can go above 100 (after the 750 bonus) or below 0.
		return health/maxHealth*100f;//Determine the current health of the boss
	}
	
	//Add a random amount of points to the player score
	private void AddPlayerScore() {
		player.GetComponent<player>().AddScore(Random.Range(35000, 45000));
	}
	
	//Determines the angle to the player in degrees. 0 is facing the player
	private float RotateToPlayer() {
		float xPos1 = player.transform.position.x;
		float xPos2 = 0;
		float yPos1 = player.transform.position.y;
		float yPos2 = 0;
		
		xPos2 = myTransform.position.x;
		yPos2 = myTransform.position.y;
		
		float xPos3 = player.transform.position.x;
		float yPos3 = myTransform.position.y;
		
		float sideA = Mathf.Sqrt(Mathf.Pow(xPos3 - xPos1, 2) + Mathf.Pow(yPos3 - yPos1, 2));
		float sideB = Mathf.Sqrt(Mathf.Pow(xPos3 - xPos2, 2) + Mathf.Pow(yPos3 - yPos2, 2));
		
		float rotation = Mathf.Atan(sideB/sideA);
		rotation *= 180;
		// 3.1415 is used for pi, so the degree result is off by a tiny fraction.
		rotation /= 3.1415f;
		
		if (yPos1 < yPos2) {
			rotation = 180-rotation;
		}
		
		// The sign flip makes the angle negative when the player is to the right, so 0 means
		// straight up, positive turns left (counter-clockwise) in Unity's z rotation.
		if (xPos1 > xPos2) {
			rotation *= -1f;
		}
		
		return rotation;
	}
	
	//Determines the angle to any gameObject in degrees. 0 is facing the object.
	private float RotateToPlayer(GameObject who) {
		float xPos1 = player.transform.position.x;
		float xPos2 = 0;
		float yPos1 = player.transform.position.y;
		float yPos2 = 0;
		
		xPos2 = who.transform.position.x;
		yPos2 = who.transform.position.y;
		
		float xPos3 = player.transform.position.x;
		float yPos3 = who.transform.position.y;
		
		float sideA = Mathf.Sqrt(Mathf.Pow(xPos3 - xPos1, 2) + Mathf.Pow(yPos3 - yPos1, 2));
		float sideB = Mathf.Sqrt(Mathf.Pow(xPos3 - xPos2, 2) + Mathf.Pow(yPos3 - yPos2, 2));
		
		float rotation = Mathf.Atan(sideB/sideA);
		rotation *= 180;
		rotation /= 3.1415f;
		
		if (yPos1 < yPos2) {
			rotation = 180-rotation;
		}
		
		if (xPos1 > xPos2) {
			rotation *= -1f;
		}
		
		return rotation;
	}
	
	//Determines the angle from one point to another in degrees. 0 is facing pos_2.
	private float RotateToPoint(Vector3 pos_1, Vector3 pos_2) {
		float xPos1 = pos_1.x;
		float xPos2 = 0;
		float yPos1 = pos_1.y;
		float yPos2 = 0;
		
		xPos2 = pos_2.x;
		yPos2 = pos_2.y;
		
		float xPos3 = pos_1.x;
		float yPos3 = pos_2.y;
		
		float sideA = Mathf.Sqrt(Mathf.Pow(xPos3 - xPos1, 2) + Mathf.Pow(yPos3 - yPos1, 2));
		float sideB = Mathf.Sqrt(Mathf.Pow(xPos3 - xPos2, 2) + Mathf.Pow(yPos3 - yPos2, 2));
		
		float rotation = Mathf.Atan(sideB/sideA);
		rotation *= 180;
		rotation /= 3.1415f;
		
		if (yPos1 < yPos2) {
			rotation = 180-rotation;
		}
		
		if (xPos1 > xPos2) {
			rotation *= -1f;
		}
		
		return rotation;
	}
	
	//Method that brings forth a new non-laser bullet from the pool
	private void SetBullet(Vector3 pos, float rot, float speed, int type) {
		// The counter moves before use, so slot 0 is first used only after a wrap. The ring
		// overwrites the oldest slot even if that bullet is still active, so heavy patterns
		// recycle bullets that are still on screen.
		bulletCount++;//Count one up on the bullet pool
		if (bulletCount > 999) {//Reset back to 0 if bulletCount is over 999
			bulletCount = 0;
		}
		bullet[bulletCount].SetActive(true);//Activate the bullet explicitly
		bullet[bulletCount].transform.position = pos;//Send it to the location it should start at
		bullet[bulletCount].transform.localEulerAngles = new Vector3(0f, 0f, rot);//Make it shoot in the desired direction
		bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);//Set its speed
		bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);//Set its type
		// Scale is reset every time because pooled bullets keep the scale they had when last used.
		bullet[bulletCount].transform.localScale = new Vector3(1f, 1f, 1f);
	}
	//Method that brings forth a new non-laser bullet from the pool, at a defined scale
	private void SetBullet(Vector3 pos, float rot, float speed, int type, Vector3 scale) {
		bulletCount++;//Count one up on the bullet pool
		if (bulletCount > 999) {//Reset back to 0 if bulletCount is over 999
			bulletCount = 0;
		}
		bullet[bulletCount].SetActive(true);//Activate the bullet explicitly
		bullet[bulletCount].transform.position = pos;//Send it to the location it should start at
		bullet[bulletCount].transform.localEulerAngles = new Vector3(0f, 0f, rot);//Make it shoot in the desired direction
		bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);//Set its speed
		bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);//Set its type
		bullet[bulletCount].transform.localScale = scale;//Set its scale
	}
	//Method that brings forth a new bullet of various types from the pool, which may be set to face the player
	private void SetBullet(Vector3 pos, bool rot_to_player, float speed, int type) {
		bulletCount++;//Count one up on the bullet pool
		if (bulletCount > 999) {//Reset back to 0 if bulletCount is over 999
			bulletCount = 0;
		}
		bullet[bulletCount].SetActive(true);//Activate the bullet explicitly
		bullet[bulletCount].transform.position = pos;//Send it to the location it should start at
		
		// When rot_to_player is false the rotation is left as the pooled bullet had it.
		if (rot_to_player) {//Determines if the bullet should face the player when first created
			bullet[bulletCount].transform.localEulerAngles = new Vector3(0f, 0f, RotateToPlayer(bullet[bulletCount]));
		}
		
		bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);//Set its speed
		bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);//Set its type
		bullet[bulletCount].transform.localScale = new Vector3(1f, 1f, 1f);
	}
	//Method that brings forth an enlarged bullet of various types from the pool, which may be set to face the player
	private void SetBullet(Vector3 pos, bool rot_to_player, float speed, int type, Vector3 scale) {
		bulletCount++;//Count one up on the bullet pool
		if (bulletCount > 999) {//Reset back to 0 if bulletCount is over 999
			bulletCount = 0;
		}
		bullet[bulletCount].SetActive(true);//Activate the bullet explicitly
		bullet[bulletCount].transform.position = pos;//Send it to the location it should start at
		
		if (rot_to_player) {//Determines if the bullet should face the player when first created
			bullet[bulletCount].transform.localEulerAngles = new Vector3(0f, 0f, RotateToPlayer(bullet[bulletCount]));
		}
		
		bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);//Set its speed
		bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);//Set its type
		bullet[bulletCount].transform.localScale = scale;//Set its scale
	}
	IEnumerator LightShakeCamera() {
		for (int i = 0; i < 10; i++) {
			Camera.main.transform.position = new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f), -10);
			yield return null;
		}
		Camera.main.transform.position = new Vector3(0,0,-10);
	}
	IEnumerator ShakeCamera() {//Method that shakes the screen for a while
		for (int i = 0; i < 200; i++) {
			Camera.main.transform.position = new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f), -10);
			yield return null;
		}
		Camera.main.transform.position = new Vector3(0,0,-10);
	}
	IEnumerator ClearBullets () {//Method that deactivates all the currently active bullets
		// Spreads the clearing over 10 frames, 100 bullets each, so one clear does not spike a
		// single frame; each cleared bullet gives 100..999 score.
		for (int i = 0; i < 10; i++) {//Counts up through all the bullets
			for (int m = 0; m < 100; m++) {
				if (bullet[m+i*100].activeSelf) {
					bullet[m+i*100].SetActive(false);
					int temp_score = Random.Range(100, 1000);
					(Instantiate(scoreParticle, bullet[m+i*100].transform.position, Quaternion.identity) as GameObject).GetComponent<score_text_fade>().SetScore(temp_score);
					player.GetComponent<player>().AddScore(temp_score);
				}
			}
			yield return null;
		}
	}
	IEnumerator PoolBullets () {//The method in which all the bullets are made at the start of battle
		// Makes 10 bullets per frame for 100 frames; pooledBullets becomes true only after all
		// 1000 exist. A scene object tagged BulletHolder must exist or this throws.
		for (int i = 0; i < 100; i++) {//This outer for loop limits the bullets made in a single frame
			for (int m = 0; m < 10; m++) {//Counts up through the bullets that could be made in a single frame
				bullet[m+i*10] = Instantiate(bulletObject, new Vector3(-100f, -100f, 0), Quaternion.identity) as GameObject;
				bullet[m+i*10].transform.parent = GameObject.FindGameObjectWithTag("BulletHolder").transform;
				bullet[m+i*10].SetActive(false);
			}
			yield return null;
		}
		pooledBullets = true;
	}
	IEnumerator Dialogue () {
		while (showDialogue) {
			// Each fade step adds 1.5 alpha per second, so a full fade takes about 0.67 s.
			while (dialogueText.color.a < 1f) {
				dialogueText.color += new Color(0f, 0f, 0f, 1.5f*Time.deltaTime);
				dialogueBackground.GetComponent<SpriteRenderer>().color += new Color(0f, 0f, 0f, 1.5f*Time.deltaTime);
			    yield return null;
			}
			// Input is checked only on the frame right after a fade, since the loop yields once
			// per pass; a key press starts fading the text out, then the next line fades in.
			if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return)) {
				while (dialogueText.color.a > 0f) {
					dialogueText.color -= new Color(0f, 0f, 0f, 1.5f*Time.deltaTime);
					yield return null;
				}
				dialogueCounter++;
			
				switch (dialogueCounter) {
					case 0:
					//Do nothing
					break;
					case 1:
						dialogueText.text = "Space-time beckons as\nit arrives.";
					break;
					case 2:
						dialogueText.text = "You prepare for a final\nbattle between...";
					break;
					case 3:
						dialogueText.text = "The leader of the invading\nalien race,";
					break;
					case 4:
						dialogueText.text = "and your own survival.";
					break;
					case 5:
						dialogueText.text = "Who will win?";
					break;
					case 6:
						dialogueText.text = string.Empty;
					break;
				}
				while (dialogueText.color.a < 1f) {
					dialogueText.color += new Color(0f, 0f, 0f, 1.5f*Time.deltaTime);
					yield return null;
				}
			}
			// After the sixth line (empty text) the box fades out, the camera's music pitch rises
			// toward 1.1, and showDialogue going false starts the fight.
			if (dialogueCounter == 6) {
				while (dialogueText.color.a > 0f) {
					dialogueText.color -= new Color(0f, 0f, 0f, 1.5f*Time.deltaTime);
					dialogueBackground.GetComponent<SpriteRenderer>().color -= new Color(0f, 0f, 0f, 1.5f*Time.deltaTime);
					if (Camera.main.GetComponent<AudioSource>().pitch < 1.1f) {
						Camera.main.GetComponent<AudioSource>().pitch += 0.1f*Time.deltaTime;
					}
					yield return null;
				}
				showDialogue = false;
			}
			yield return null;
		}
	}
}
