/*
 * Runs a scripted final boss in four stages: an intro dialogue, a bullet pool built over several
 * frames, ten attack phases chosen by remaining health, and a death sequence. Start sets up audio,
 * health and the dialogue text, then launches the PoolBullets and Dialogue coroutines. Update
 * moves and fires only once pooledBullets is true and showDialogue is false, and OnTriggerEnter2D
 * ignores player shots under the same two flags. Every attack reuses one ring of 3500 pooled
 * bullet objects through the SetBullet overloads, and later frames find and steer bullets by the
 * type number they were given. Each phase ends when health falls past its percentage threshold;
 * ClearBullets then removes old bullets and some shared counters are reset.
 */
using UnityEngine;
using System.Collections;

public class boss_seven : MonoBehaviour
{
	// Bullets
	private GameObject[] bullet;
	/// <summary>
	/// Prefab that PoolBullets clones 3500 times; the clones fill slots 0 to 3499 of the private
	/// bullet array, which Start sizes to 10000.
	/// </summary>
	public GameObject bulletObject;
	/// <summary>
	/// Index of the last pool slot handed out by SetBullet. It is incremented before use and wraps
	/// from 3499 to 0, so the first bullet uses slot 1. Once the ring is full the oldest slot is
	/// reused, whether or not its bullet is still active.
	/// </summary>
	private int bulletCount;

	// Particles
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
	
	// Player
	private GameObject player;
	
	// Sounds
	public AudioClip deathSound;
	public AudioClip shootSound;
	public AudioClip laserSound;
	public AudioClip playerShootHitSound;
	public AudioClip finalDeathExplosionSound;
	/// <summary>
	/// One AudioSource per clip, each added in Start, so different sounds can play at the same
	/// time.
	/// </summary>
	private AudioSource deathSoundSource;
	private AudioSource shootSoundSource;
	private AudioSource laserSoundSource;
	private AudioSource playerShootHitSoundSource;
	private AudioSource finalDeathExplosionSoundSource;
	
	// Boss
	private Transform myTransform;
	/// <summary>
	/// Current attack pattern, used by the switch in Update and raised only by the health checks at
	/// the end of each pattern.
	/// </summary>
	private int phase;
	/// <summary>
	/// Number of volleys fired in the current phase; phases test it with modulo to time moves and
	/// extra attacks, and some sub-patterns reset it.
	/// </summary>
	private int loopCount;
	/// <summary>
	/// Sub-pattern counter used inside phases 1, 5, 7 and 9.
	/// </summary>
	private int miniPhase;
	/// <summary>
	/// maxHealth is fixed in Start and is the base for GetHealthPct; health can rise again in phase
	/// 9 through AddHealth.
	/// </summary>
	private float health;
	private float maxHealth;
	/// <summary>
	/// Seconds until the next volley; it counts down in Update, and each volley sets the gap to the
	/// one after.
	/// </summary>
	private float shootTimer;
	/// <summary>
	/// Lerp fraction per second: each frame the boss covers 0.4 * deltaTime of the remaining
	/// distance to movePos (about 0.0067 at 60 frames per second), so it eases toward the target
	/// without landing on it exactly.
	/// </summary>
	private float moveSpeed;
	private Vector3 movePos;
	/// <summary>
	/// Seconds between the killing hit and the boss object switching off.
	/// </summary>
	private float deathTimer;
	
	// Misc.
	private float temp_value;
	/// <summary>
	/// temp_value holds the turning base angle of the spiral patterns; temp_value2 is a sign of 1
	/// or -1 that mirrors those angles on alternate volleys.
	/// </summary>
	private float temp_value2;
	private bool isDead;
	/// <summary>
	/// Set true by PoolBullets only after all 3500 bullets exist; Update and damage wait for it so
	/// that no attack reads an empty slot.
	/// </summary>
	private bool pooledBullets;
	
	// Dialogue
	public GUIText dialogueText;
	public GameObject dialogueBackground;
	private int dialogueCounter;
	/// <summary>
	/// True while the intro dialogue runs; the Dialogue coroutine clears it after the last line
	/// fades out.
	/// </summary>
	private bool showDialogue;

	void Start()
	{
		myTransform = gameObject.transform;
		isDead = false;
		phase = 0;
		loopCount = 0;
		moveSpeed = 0.4f;
		deathTimer = 3.0f;
		shootTimer = 2.0f;
		temp_value = 0.0f;
		temp_value2 = 1.0f;
		miniPhase = 0;
		
		// Track bullets
		bullet = new GameObject[10000];
		
		// StartCoroutine runs PoolBullets up to its first yield, so the first 20 bullets are made
		// at this point. The false set below still holds, because the coroutine sets the flag true
		// only after its 175th yield.
		StartCoroutine("PoolBullets");
		pooledBullets = false;
		bulletCount = 0;
		
		// Sounds
		deathSoundSource = gameObject.AddComponent<AudioSource>();
		shootSoundSource = gameObject.AddComponent<AudioSource>();
		laserSoundSource = gameObject.AddComponent<AudioSource>();
		playerShootHitSoundSource = gameObject.AddComponent<AudioSource>();
		finalDeathExplosionSoundSource = gameObject.AddComponent<AudioSource>();
		
		// Dialogue
		dialogueText.text = "As you make your way back\nto your home planet...";
		// Places the dialogue backing sprite; Dialogue fades its alpha in and out.
		dialogueBackground.transform.position = new Vector3(0.0f, -2.97f, 0.0f);
		dialogueCounter = 0;
		showDialogue = true;

		// Attach sounds to AudioSources
		deathSoundSource.clip = deathSound;
		shootSoundSource.clip = shootSound;
		laserSoundSource.clip = laserSound;
		playerShootHitSoundSource.clip = playerShootHitSound;
		finalDeathExplosionSoundSource.clip = finalDeathExplosionSound;
		
		movePos = new Vector3(0.0f, 4.0f, 0.0f);
		// Needs an object tagged Player that has a player component; the health formula, aiming
		// and scoring all read it.
		player = GameObject.FindGameObjectWithTag("Player");
		
		
		// Health
		if(player.GetComponent<player>().GetPowerPct() < 50.0f) {
			// Health scales with the player's power percentage, with 6000 as the floor. At 50
			// percent or less it is 6000; at 80 percent it is 80 * 120 = 9600.
			health = maxHealth = 6000.0f;
		} else {		
			health = maxHealth = player.GetComponent<player>().GetPowerPct() * 120.0f;
		}
		
		// Kills all enemies
		GameObject[] temp_enemy_list = GameObject.FindGameObjectsWithTag("Enemy");
		// Removes every other object tagged Enemy, except any named Boss 7, and spawns an
		// explosion where each one was.
		for (int i = 0; i < temp_enemy_list.Length; i++)
		{
			if(temp_enemy_list[i].name != "Boss 7") {
				temp_enemy_list[i].SetActive(false);
				Instantiate(shipExplosion, temp_enemy_list[i].transform.position, Quaternion.identity);
			}
		}
		
		// Intro
		StopCoroutine("ShakeCamera");
		// Stopping first ensures only one shake coroutine moves the camera; ShakeCamera lasts 200
		// frames.
		StartCoroutine("ShakeCamera");
		
		// Start dialogue
		StartCoroutine("Dialogue");
	}
	
	void Update()
	{
		// Movement and attacks wait until the pool is built and the dialogue has ended; after
		// death only the timer block below runs.
		if(!isDead && pooledBullets && !showDialogue) {
			// Movement
			myTransform.position = Vector3.Lerp(myTransform.position, movePos, moveSpeed * Time.deltaTime);
			
			
			// Shooting
			shootTimer -= Time.deltaTime;
			// Each case fires one volley when shootTimer reaches zero and then sets the next
			// interval. Cases 1, 3, 6, 7 and 9 also scan all 3500 slots every frame to steer their
			// bullets.
			switch (phase)
			{
				case 0:
					if(shootTimer <= 0.0f) {
						// 30 arms 12 degrees apart cover the full circle, each arm holding 5
						// bullets spaced 2 degrees and 0.1 speed apart. Multiplying by temp_value2
						// mirrors the whole spiral on alternate volleys, and the same sign picks
						// type 11 or 12.
						for (int k = 0; k < 30; k++)
						{
							for (int j = 0; j < 5; j++)
							{
								if(temp_value2 > 0.0f) {
									SetBullet(myTransform.position, temp_value2 * (temp_value + k*12 + j*2), 3.0f + j*0.1f, 11);
								}
								if(temp_value2 < 0.0f) {
									SetBullet(myTransform.position, temp_value2 * (temp_value + k*12 + j*2), 3.0f + j*0.1f, 12);
								}
							}
						}
						
						if(temp_value2 == 1.0f) {
							temp_value2 = -1.0f;
						} else {
							temp_value2 = 1.0f;
						}
						
						// This is also true on the first volley, since 0 % 15 is 0, so the boss
						// picks a random target at once and then every 15 volleys, about 7.5
						// seconds at 0.5 seconds per volley.
						if(loopCount % 15 == 0) {
							movePos = new Vector3(Random.Range(-3.5f, 3.5f), Random.Range(3.5f, 4.0f), 0.0f);
						}
						
						// The step is 350 times the last frame's length, about 5.8 degrees per
						// volley at 60 frames per second.
						temp_value += 350.0f * Time.deltaTime;
						loopCount++;
						shootTimer = 0.5f;
						
						// Phase Up
						if (GetHealthPct() <= 90.0f)
						{	
							// ClearBullets runs over 35 frames, so old bullets disappear while the
							// next phase begins. The reset values give that phase a one second
							// pause and a centred move target.
							StartCoroutine("ClearBullets");
							movePos = new Vector3(0.0f, 4.5f, 0.0f);
							loopCount = 0;
							shootTimer = 1.0f;
							temp_value = 0.0f;
							phase++;
						}
					}
				break;
				case 1:
					if(shootTimer <= 0.0f) {
						switch (miniPhase)
						{
							case 0:
								// Only on a cycle's first volley (loopCount 0) are three large
								// orbs fired from the top centre. The int ranges give angles 135
								// to 224 and speeds 5 to 14, and the per-frame loop below slows
								// the orbs to a stop.
								if(loopCount < 1) {
									for (int i = 0; i < 3; i++)
									{
										SetBullet(new Vector2(0.0f, 4.5f), Random.Range(135, 225), Random.Range(5, 15), 3, new Vector3(3.0f, 3.0f, 1.0f));
									}
								}
							
								shootTimer = 1.0f;
								
								// Phase Up
								if(loopCount >= 2) {
									// loopCount is raised after this switch, so miniPhase 1 begins
									// on the third volley of a cycle, two seconds after the orbs
									// were fired.
									miniPhase = 1;
								}
							break;
							case 1:
								// Every 0.1 seconds each live type 3 orb emits three pairs of
								// bullets 120 degrees apart at speeds -4 and -5. The per-frame
								// loop adds 5 per second to type 11 bullets below 2.5, so their
								// speed climbs through zero up to 2.5.
								for (int i = 0; i < 3500; i++) {
									if(bullet[i].activeSelf && bullet[i].GetComponent<bullet>().GetBulletType() == 3) {
										for (int j = 0; j < 3; j++)
										{
											SetBullet(bullet[i].transform.position, temp_value + j*120, -4.0f, 11);
											SetBullet(bullet[i].transform.position, temp_value + j*120, -5.0f, 11);
										}
									}
								}
								
								temp_value += 375.0f * Time.deltaTime;
								shootTimer = 0.1f;
								
								// Phase Up
								if(loopCount >= 20) {
									// Once loopCount reaches 20 the spiral turns more slowly, and
									// the per-frame loop starts speeding the orbs up.
									miniPhase = 2;
								}
							break;
							case 2:
								for (int i = 0; i < 3500; i++) {
									if(bullet[i].activeSelf && bullet[i].GetComponent<bullet>().GetBulletType() == 3) {
										for (int j = 0; j < 3; j++)
										{
											SetBullet(bullet[i].transform.position, temp_value + j*120, -4.0f, 11);
											SetBullet(bullet[i].transform.position, temp_value + j*120, -5.0f, 11);
										}
									}
								}
								
								temp_value += 250.0f * Time.deltaTime;
								shootTimer = 0.1f;
								
								// Phase Up
								if(loopCount >= 35) {
									// Setting -1 lets the increment below bring loopCount to 0, so
									// the next volley repeats the orb spawn of miniPhase 0.
									miniPhase = 0;
									loopCount = -1;
								}
							break;
						}
						loopCount++;
						
						// Phase Up
						if (GetHealthPct() <= 80.0f) {	
							StartCoroutine("ClearBullets");
							loopCount = 0;
							shootTimer = 1.0f;
							phase++;
						}
					}
					
					// This loop runs every frame, not only on volleys. In miniPhase 0, orbs (scale
					// 3 or more) lose 10 speed per second and snap to 0 once at or below 0.2, so
					// an orb fired at 14 stops in about 1.4 seconds.
					for (int i = 0; i < 3500; i++) {
						if(bullet[i].activeSelf) {	
							if(miniPhase == 0) {
								if(bullet[i].transform.localScale.x >= 3.0f) {
									if( bullet[i].GetComponent<bullet>().GetSpeed() > 0.0f) {
										bullet[i].GetComponent<bullet>().AddSpeed(-10.0f * Time.deltaTime);
									}
									if( bullet[i].GetComponent<bullet>().GetSpeed() <= 0.2f) {
										bullet[i].GetComponent<bullet>().SetSpeed(0.0f);
									}
								}
							}
							
							if( bullet[i].GetComponent<bullet>().GetBulletType() == 11 && bullet[i].GetComponent<bullet>().GetSpeed() < 2.5f) {
								bullet[i].GetComponent<bullet>().AddSpeed(5.0f * Time.deltaTime);
							}
							
							// In miniPhase 2 the scale-3 orbs speed up to 5 and are capped there.
							if(miniPhase == 2) {
								if(bullet[i].transform.localScale.x >= 3.0f) {
									if( bullet[i].GetComponent<bullet>().GetSpeed() < 5.0f) {
										bullet[i].GetComponent<bullet>().AddSpeed(10.0f * Time.deltaTime);
									}
									if( bullet[i].GetComponent<bullet>().GetSpeed() > 5.0f) {
										bullet[i].GetComponent<bullet>().SetSpeed(5.0f);
									}
								}
							}
						}
					}
				break;
				case 2:
					if(shootTimer <= 0.0f) {
						// Same spiral as phase 0, but with 3 bullets per arm and both types on
						// every volley. The type 12 speeds step down while the type 11 speeds step
						// up, and the rotation step is larger.
						for (int k = 0; k < 30; k++)
						{
							for (int j = 0; j < 3; j++)
							{
								SetBullet(myTransform.position, temp_value2 * (temp_value + k*12 + j*2), 3.5f + j*0.1f, 11);
								SetBullet(myTransform.position, temp_value2 * (temp_value + k*12 + j*2), 3.5f - j*0.1f, 12);
							}
						}
						
						if(temp_value2 == 1.0f) {
							temp_value2 = -1.0f;
						} else {
							temp_value2 = 1.0f;
						}
						
						if(loopCount % 15 == 0) {
							movePos = new Vector3(Random.Range(-3.5f, 3.5f), Random.Range(3.5f, 4.0f), 0.0f);
						}
						
						temp_value += 500.0f * Time.deltaTime;
						loopCount++;
						shootTimer = 0.5f;
						
						// Phase Up
						if (GetHealthPct() <= 70.0f) {	
							StartCoroutine("ClearBullets");
							movePos = new Vector3(0.0f, 4.5f, 0.0f);
							loopCount = 0;
							shootTimer = 1.0f;
							temp_value = 0.0f;
							phase++;
						}
					}
				break;
				case 3:
					if(shootTimer <= 0.0f) {
						// Every second, a ring of 36 slow type 9 bullets 10 degrees apart appears
						// at a random point in the upper playfield.
						Vector3 bullet_move_pos = new Vector2(Random.Range(-3.5f, 3.5f), Random.Range(1.5f, 3.5f));
						for(int k = 0; k < 36; k++) {
							SetBullet(bullet_move_pos, k * 10, 1.0f, 9);
						}
						
						if(loopCount % 2 == 0) {
							// Every second volley, one large orb is aimed at the player from the
							// boss. Every eighth volley adds a fan of five orbs from 90 to 270
							// degrees and picks a new move target.
							SetBullet(myTransform.position, true, 4.0f, 3, new Vector3(3.0f, 3.0f, 1.0f));
						}
						
						if(loopCount % 8 == 0) {
							for (int i = 0; i < 5; i++)
							{
								SetBullet(myTransform.position, 90 + i*45, 4.0f, 3, new Vector3(3.0f, 3.0f, 1.0f));
							}
						
							movePos = new Vector3(Random.Range(-3.5f, 3.5f), Random.Range(3.5f, 4.5f), 0.0f);
						}
						
						loopCount++;
						shootTimer = 1.0f;
						
						// Phase Up
						if (GetHealthPct() <= 60.0f) {	
							StartCoroutine("ClearBullets");
							loopCount = 0;
							shootTimer = 1.0f;
							phase++;
						}
					}
					
					// Type 9 bullets that cross x = -3.5 or 3.5 have their angle mirrored and are
					// retagged 10 or 11, so each one bounces at most once. Each live type 3 orb
					// then removes any type 9 to 11 bullet within 0.5 units, by checking every
					// slot against it.
					for (int i = 0; i < 3500; i++) {
						if(bullet[i].activeSelf) {
							if(bullet[i].GetComponent<bullet>().GetBulletType() == 9) {
								if(bullet[i].transform.position.x < -3.5f) {
									bullet[i].transform.localEulerAngles = new Vector3(0.0f, 0.0f, bullet[i].transform.localEulerAngles.z * -1.0f);
									bullet[i].GetComponent<bullet>().SetBulletType(10);
								}
								
								if(bullet[i].transform.position.x > 3.5f) {
									bullet[i].transform.localEulerAngles = new Vector3(0.0f, 0.0f, bullet[i].transform.localEulerAngles.z * -1.0f);
									bullet[i].GetComponent<bullet>().SetBulletType(11);
								}
							}
						
							if(bullet[i].GetComponent<bullet>().GetBulletType() == 3) {
								for (int j = 0; j < 3500; j++) {
									if(bullet[j].activeSelf && bullet[j].GetComponent<bullet>().GetBulletType() >= 9 && bullet[j].GetComponent<bullet>().GetBulletType() <= 11) {
										float tempDistance = Vector2.Distance(bullet[i].transform.position, bullet[j].transform.position);
										if (tempDistance < 0.5f) {
											bullet[j].SetActive(false);
											Instantiate(shootParticle, bullet[j].transform.position, Quaternion.identity);
										}
									}
								}
							}
						}
					}
				break;
				case 4:
					if(shootTimer <= 0.0f) {
						// 10 arms 36 degrees apart, with 8 bullets per arm. The type 12 copies
						// step speed by 0.3 instead of 0.1, so the two layers drift apart as they
						// travel.
						for (int k = 0; k < 10; k++)
						{
							for (int j = 0; j < 8; j++)
							{
								SetBullet(myTransform.position, temp_value2 * (temp_value + k*36 + j*10), 1.5f + j*0.1f, 11);
								SetBullet(myTransform.position, temp_value2 * (temp_value + k*36 + j*10), 1.5f + j*0.3f, 12);
							}
						}
						
						if(temp_value2 == 1.0f) {
							temp_value2 = -1.0f;
						} else {
							temp_value2 = 1.0f;
						}
						
						if(loopCount % 15 == 0) {
							movePos = new Vector3(Random.Range(-3.5f, 3.5f), Random.Range(3.5f, 4.0f), 0.0f);
						}
						
						temp_value += 500.0f * Time.deltaTime;
						loopCount++;
						shootTimer = 1.0f;
						
						// Phase Up
						if (GetHealthPct() <= 50.0f) {	
							StartCoroutine("ClearBullets");
							movePos = new Vector3(0.0f, 4.5f, 0.0f);
							loopCount = 0;
							shootTimer = 1.0f;
							temp_value = 0.0f;
							miniPhase = 0;
							phase++;
						}
					}
				break;
				case 5:
					if(shootTimer <= 0.0f) {
						// 25 bullets 24 degrees apart span 600 degrees, so the ring wraps past a
						// full circle, and each angle is fired at three speeds as types 10, 11 and
						// 12. Here temp_value turns a fixed 10 degrees per volley rather than an
						// amount scaled by frame time.
						for (int i = 0; i < 25; i++)
						{
							SetBullet(myTransform.position, temp_value + i*24, 1.0f, 10);
							SetBullet(myTransform.position, temp_value + i*24, 1.5f, 11);
							SetBullet(myTransform.position, temp_value + i*24, 2.0f, 12);                        
						}
						
						temp_value += 10.0f;
						
						if(loopCount % 2 == 0) {
							// On even volleys three scale 2 type 0 bullets enter from one screen
							// edge: the left edge aims near 270 degrees, the right near 90 and the
							// top near 180, each within 50 degrees. The int range for y gives -4
							// to 3.
							switch (miniPhase)
							{
								case 0:
									for (int k = 0; k < 3; k++)
									{
										SetBullet(new Vector2(-3.5f, Random.Range(-4, 4)), 270 + Random.Range(-50, 50), Random.Range(1.0f, 2.5f), 0 , new Vector3(2.0f, 2.0f, 1.0f));
									}
								break;
								case 1:
									for (int k = 0; k < 3; k++)
									{
										SetBullet(new Vector2(3.5f, Random.Range(-4, 4)), 90 + Random.Range(-50, 50), Random.Range(1.0f, 2.5f), 0 , new Vector3(2.0f, 2.0f, 1.0f));
									}
								break;
								case 2:
									for (int k = 0; k < 3; k++)
									{
										SetBullet(new Vector2(Random.Range(-3.5f, 3.5f), 4.5f), 180 + Random.Range(-50, 50), Random.Range(1.0f, 2.5f), 0 , new Vector3(2.0f, 2.0f, 1.0f));
									}
								break;
							}
						}
						
						if(loopCount % 10 == 0) {
							movePos = new Vector3(Random.Range(-3.5f, 3.5f), Random.Range(3.0f, 4.0f), 0.0f);
						}
						
						// Every 15 volleys, type-0 bullets turn toward the player. Type-10
						// bullets within 3 units of the player are removed. The rest turn toward
						// the player, become type 9 and gain 1.5 speed.
						if(loopCount % 15 == 0 ) {
							for (int i = 0; i < 3500; i++) {
								if(bullet[i].activeSelf) {
									if(bullet[i].GetComponent<bullet>().GetBulletType() == 0) {
										bullet[i].transform.localEulerAngles = new Vector3(0.0f, 0.0f, RotateToPoint(player.transform.position, bullet[i].transform.position));
									}
									
									if(bullet[i].GetComponent<bullet>().GetBulletType() == 10) {
										float tempDistance = Vector2.Distance(bullet[i].transform.position, player.transform.position);
										
										if(tempDistance < 3.0f) {
											bullet[i].SetActive(false);
											Instantiate(shootParticle, bullet[i].transform.position, Quaternion.identity);
										}
										
										bullet[i].transform.localEulerAngles = new Vector3(0.0f, 0.0f, RotateToPoint(player.transform.position, bullet[i].transform.position));
										bullet[i].GetComponent<bullet>().SetBulletType(9);
										bullet[i].GetComponent<bullet>().AddSpeed(1.5f);
									}
								}
							}
						}
						
						loopCount++;
						shootTimer = 0.5f;
						
						// Checked after the increment, so the entry edge changes every 15 volleys
						// (7.5 seconds), cycling 0, 1, 2.
						if(loopCount % 15 == 0) {
							miniPhase++;
							
							if(miniPhase > 2) {
								miniPhase = 0;
							}
						}
						
						// Phase Up
						if (GetHealthPct() <= 40.0f) {	
							StartCoroutine("ClearBullets");
							loopCount = 0;
							shootTimer = 1.0f;
							temp_value = 0.0f;
							phase++;
						}
					}
				break;
				case 6:
					if(shootTimer <= 0.0f) {
						// Every 5 volleys (1.25 seconds) a new move target is chosen. Each volley
						// is a full ring of 40 bullets 9 degrees apart at speed 10, alternating +9
						// degree steps as type 11 with -9 degree steps as type 12.
						if(loopCount % 5 == 0) {
							movePos = new Vector3(Random.Range(-3.5f, 3.5f), Random.Range(2.5f, 4.0f), 0.0f);
						}
						
						if(loopCount % 2 == 0) {
							for (int i = 0; i < 40; i++)
							{
								SetBullet(myTransform.position, temp_value + i*9, 10.0f, 11);
							}
						} else {
							for (int i = 0; i < 40; i++)
							{
								SetBullet(myTransform.position, temp_value - i*9, 10.0f, 12);
							}
						}
						
						loopCount++;
						shootTimer = 0.25f;
						
						temp_value += 350.0f * Time.deltaTime;
						
						// Phase Up
						if (GetHealthPct() <= 30.0f) {	
							StartCoroutine("ClearBullets");
							loopCount = 0;
							shootTimer = 1.0f;
							movePos = new Vector3(0.0f, 4.0f, 0.0f);
							miniPhase = 0;
							phase++;
						}
					}
					
					// Every frame, type 11 and 12 bullets lose 12 speed per second, so from 10
					// they reach 2 in about 0.67 seconds. They then burst: a particle, speed 1.5,
					// a random turn of -45 to 44 degrees, and type 13, which takes them out of
					// this loop.
					for (int i = 0; i < 3500; i++) {
						if(bullet[i].activeSelf && bullet[i].GetComponent<bullet>().GetBulletType() >= 11 && bullet[i].GetComponent<bullet>().GetBulletType() <= 12) {
							if(bullet[i].GetComponent<bullet>().GetSpeed() > 2.0f) {
								bullet[i].GetComponent<bullet>().AddSpeed(-12.0f * Time.deltaTime);
							} else {
								Instantiate(shootParticle, bullet[i].transform.position, Quaternion.identity);
								bullet[i].GetComponent<bullet>().SetSpeed(1.5f);
								bullet[i].GetComponent<bullet>().SetBulletType(13);
								
								bullet[i].transform.localEulerAngles += new Vector3(0.0f, 0.0f, Random.Range(-45, 45));
							}
						}
					}
				break;
				case 7:
					if(shootTimer <= 0.0f) {
						switch (miniPhase)
						{
							case 0:
								// Five scale 2.5 type 10 seeds are thrown at 125 to 224 degrees
								// with speeds 1 to 4, and miniPhase 1 begins on the next volley.
								for (int i = 0; i < 5; i++)
								{
									SetBullet(myTransform.position, Random.Range(125, 225), Random.Range(1.0f, 4.0f), 10, new Vector3(2.5f, 2.5f, 1.0f));
								}
								
								miniPhase = 1;
							break;
							
							case 1:
								// Every 0.1 seconds, any live bullet whose speed is exactly 0 is
								// turned toward the player and fires five small type 0 bullets
								// within -5 to 4 degrees of that heading. The per-frame loop below
								// is what brings the seeds to exactly 0.
								for (int i = 0; i < 3500; i++)
								{
									if(bullet[i].activeSelf) {
										if(bullet[i].GetComponent<bullet>().GetSpeed() == 0.0f) {
											bullet[i].transform.localEulerAngles = new Vector3(0.0f, 0.0f, RotateToPoint(player.transform.position, bullet[i].transform.position));
										
											for (int j = 0; j < 5; j++)
											{
												SetBullet(bullet[i].transform.position, bullet[i].transform.localEulerAngles.z + Random.Range(-5, 5), Random.Range(3.0f, 5.0f), 0, new Vector3(0.5f, 0.5f, 1.0f));
											}
										}
									}
								}
								
								// After 50 volleys (about 5 seconds) every stopped bullet is
								// removed and new seeds are thrown on the next volley; the
								// increment below leaves loopCount at 1.
								if(loopCount >= 50) {
									miniPhase = 0;
									loopCount = 0;
									for (int i = 0; i < 3500; i++)
									{
										if(bullet[i].activeSelf) {
											if(bullet[i].GetComponent<bullet>().GetSpeed() == 0.0f) {
												bullet[i].SetActive(false);
											}
										}
									}
								}
							break;
						}
						
						loopCount++;
						shootTimer = 0.1f;
						
						// Phase Up
						if (GetHealthPct() <= 20.0f) {	
							StartCoroutine("ClearBullets");
							loopCount = 0;
							shootTimer = 1.0f;
							phase++;
						}
					}
					
					// Seeds lose 1 speed per second, so a seed thrown at 4 stops after about 4
					// seconds. A step below zero is set back to 0 on the next frame, which the
					// equality check above depends on.
					for (int i = 0; i < 3500; i++)
					{
						if(bullet[i].activeSelf && miniPhase == 1 && bullet[i].GetComponent<bullet>().GetBulletType() == 10) {
							if(bullet[i].GetComponent<bullet>().GetSpeed() > 0.0f) {
								bullet[i].GetComponent<bullet>().AddSpeed(-1.0f * Time.deltaTime);
							} else {
								bullet[i].GetComponent<bullet>().SetSpeed(0.0f);
							}
						}
					}
				break;
				case 8:
					if(shootTimer <= 0.0f) {
						if(loopCount % 15 == 0) {
							movePos = new Vector3(Random.Range(-1.5f, 1.5f), Random.Range(2.5f, 4.0f), 0.0f);
						}
						
						// Two emitters swing 1.5 units either side of the boss in mirror image,
						// following sin(2.5 * time). Each fires 15 arms 24 degrees apart, a full
						// circle, as type 11 at speeds 3 and 4 or type 12 at speeds 2 and 3.
						for (int j = 0; j < 15; j++)
						{
							for (int i = 0; i < 2; i++)
							{
								SetBullet(myTransform.position + new Vector3(1.5f * Mathf.Sin(2.5f * Time.time), 0.0f, 0.0f), temp_value + j*24, 3+i, 11);
								SetBullet(myTransform.position + new Vector3(-1.5f * Mathf.Sin(2.5f * Time.time), 0.0f, 0.0f), temp_value + j*24, 2+i, 12);
							}
						}
						
						loopCount++;
						shootTimer = 0.25f;
						
						temp_value += 305.0f * Time.deltaTime;
						
						// Phase Up
						if (GetHealthPct() <= 10.0f) {	
							StartCoroutine("ClearBullets");
							loopCount = 0;
							shootTimer = 1.0f;
							movePos = new Vector3(0.0f, 4.5f, 0.0f);
							miniPhase = 0;
							temp_value2 = 0.0f;
							phase++;
						}
					}
				break;
				case 9:
					if(shootTimer <= 0.0f) {
						switch (miniPhase)
						{
							case 0:
								// The emitter circles the boss at radius 1.5 and 5 radians per
								// second. Each volley is nine type 7 bullets 40 degrees apart,
								// turned 25 degrees further each time.
								for (int i = 0; i < 9; i++)
								{
									SetBullet(myTransform.position + new Vector3(1.5f * Mathf.Sin(5.0f * Time.time), -1.5f * Mathf.Cos(5.0f * Time.time), 0.0f), temp_value + i*40, 1.0f, 7);
								}
								
								temp_value += 25.0f;
								
								// Below 9 percent health, a scale 2 orb is aimed at the player
								// every fourth volley. Below 5 percent, every 80th volley (8
								// seconds) turns all type 7 bullets toward the player and retags
								// them type 11.
								if(loopCount % 4 == 0 && GetHealthPct() < 9.0f) {
									SetBullet(myTransform.position, true, 4.0f, 10, new Vector3(2.0f, 2.0f, 1.0f));
								}
								
								if(loopCount % 80 == 0 && GetHealthPct() < 5.0f) {
									for (int i = 0; i < 3500; i++)
									{
										if(bullet[i].activeSelf && bullet[i].GetComponent<bullet>().GetBulletType() == 7) {
											bullet[i].GetComponent<bullet>().SetBulletType(11);
											bullet[i].transform.localEulerAngles = new Vector3(0.0f, 0.0f, RotateToPoint(player.transform.position, bullet[i].transform.position));
										}
									}
								}
								
								shootTimer = 0.1f;
							break;
							case 1:
								shootTimer = 0.1f;
							break;
						}
						
						loopCount++;
						
						// Phase Up
						if (GetHealthPct() <= 0.0f) {	
							StartCoroutine("ClearBullets");
							loopCount = 0;
							shootTimer = 1.0f;
							phase++;
						}
					}
					
					// Type 7 bullets beyond x = ±3.5 have their angle mirrored but keep type 7, so
					// they can bounce again. Each type 10 orb removes type 7 or 11 bullets within
					// 0.5 units and gives the boss 1 health per bullet, which raises GetHealthPct.
					for (int i = 0; i < 3500; i++)
					{
						if(bullet[i].activeSelf) {
							if(bullet[i].GetComponent<bullet>().GetBulletType() == 7) {
								if(bullet[i].transform.position.x < -3.5f) {
									bullet[i].transform.localEulerAngles = new Vector3(0.0f, 0.0f, bullet[i].transform.localEulerAngles.z * -1.0f);
								}
								
								if(bullet[i].transform.position.x > 3.5f) {
									bullet[i].transform.localEulerAngles = new Vector3(0.0f, 0.0f, bullet[i].transform.localEulerAngles.z * -1.0f);
								}
							}
							
							if(bullet[i].GetComponent<bullet>().GetBulletType() == 10) {
								for (int j = 0; j < 3500; j++)
								{
									if(bullet[j].activeSelf) {
										if(bullet[j].GetComponent<bullet>().GetBulletType() == 7 || bullet[j].GetComponent<bullet>().GetBulletType() == 11) {
											float tempDistance = Vector2.Distance(bullet[i].transform.position, bullet[j].transform.position);
											
											if(tempDistance < 0.5f) {
												bullet[j].SetActive(false);
												AddHealth(1);
												Instantiate(shootParticle, bullet[j].transform.position, Quaternion.identity);
											}
										}
									}
								}
							}
						}
					}
				break;
			}
		}
		
		// After the killing hit, this counts down deathTimer (3 seconds), then recentres the
		// camera and switches the boss off.
		if(isDead && pooledBullets) {
			// Death
			deathTimer -= Time.deltaTime;
			if(deathTimer <= 0.0f) {
				Camera.main.transform.position = new Vector3(0.0f, 0.0f, -10.0f);
				gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Only player shots count, and only after the dialogue and the pooling are done. A shot lands
	/// on 6 of the 10 values 0 to 9 (those above 3). In phase 6 the range -50 to 9 has 60 values
	/// with the same 6 above 3, so only one shot in ten lands. Each shot is moved to (-3.5, 5.5)
	/// whether or not it lands.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.tag == "PlayerBullet" && !showDialogue && pooledBullets)
		{
			int randomChance = Random.Range(0, 10);
			
			if(phase == 6) {
				randomChance = Random.Range(-50, 10);
			}
			
			col.transform.position = new Vector3(-3.5f, 5.5f, 0.0f);
			
			if(randomChance > 3) {
				health -= col.GetComponent<bullet>().GetDamage();
				
				int randSound = Random.Range(0, 10);
				
				// Only 9 of the values 0 to 9 passes, so the hit sound plays on about one landed
				// shot in ten.
				if(randSound > 8) {
					playerShootHitSoundSource.Play();
				}
				
				if (health <= 0.0f) {
					StartCoroutine("ShakeCamera");
					
					// Restarting makes the clear begin at slot 0 again; StopCoroutine by name
					// stops every ClearBullets run started from this object.
					StopCoroutine("ClearBullets");
					StartCoroutine("ClearBullets");
					
					finalDeathExplosionSoundSource.Play();
					Instantiate(blackHole, myTransform.position, Quaternion.identity);
					
					Instantiate(invertScreen, myTransform.position + new Vector3(2.0f, 0.0f, 0.0f), Quaternion.identity);
					Instantiate(invertScreen, myTransform.position + new Vector3(-2.0f, 0.0f, 0.0f), Quaternion.identity);
					Instantiate(invertScreen, myTransform.position + new Vector3(0.0f, 2.0f, 0.0f), Quaternion.identity);
					Instantiate(invertScreen, myTransform.position + new Vector3(0.0f, -2.0f, 0.0f), Quaternion.identity);
					
					for (int i = 0; i < 3; i++)
					{
						Instantiate(powerParticle, myTransform.position + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), 0.0f), Quaternion.identity);
					}
					
					// Hiding the sprite and disabling the collider keeps the object alive for the
					// death timer in Update while blocking further hits.
					gameObject.GetComponent<SpriteRenderer>().enabled = false;
					gameObject.GetComponent<BoxCollider2D>().enabled = false;
					deathSoundSource.Play();
					
					// Stores an integer flag of 1 in PlayerPrefs under the key shown.
					PlayerPrefs.SetInt ("Beat Extra", 1);
					
					GameObject[] temp_enemy_list = GameObject.FindGameObjectsWithTag("Enemy");
					for (int i = 0; i < temp_enemy_list.Length; i++)
					{
						if(temp_enemy_list[i].name != "Boss 7") {
							temp_enemy_list[i].SetActive(false);
							Instantiate(shipExplosion, temp_enemy_list[i].transform.position, Quaternion.identity);
						}
					}

					AddPlayerScore();
					isDead = true;
				}
				
				if (health > 0.0f) {
					int randomChance2 = Random.Range(0, 10);
					// About one landed hit in ten spawns a random hit effect near the boss.
					// Random.Range(0,3) picks index 0, 1 or 2, so hit needs at least three
					// entries.
					if(randomChance2 >= 9) {
						Instantiate(hit[Random.Range(0,3)], myTransform.position + new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 1), Quaternion.identity);
					}
				}
			}
		}
	}
	
	public void SetHealth(int amount)
	{
		health = amount;
	}
	
	public float GetHealthPct()
	{
		// Percentage of maxHealth left: 5400 of 6000 gives 90, which already meets phase 0's 90
		// percent threshold. The value goes negative once health drops below zero.
		return (health / maxHealth) * 100;
	}
	
	private void AddHealth(int amount)
	{
		// Phase 9 calls this when an orb absorbs a bullet; nothing caps health at maxHealth.
		health += amount;
	}
	
	private void AddPlayerScore()
	{
		// Awards an int score from 35000 to 44999, since Random.Range with ints excludes the upper
		// bound.
		player.GetComponent<player>().AddScore(Random.Range(35000, 45000));
	}
	
	private float RotateToPlayer()
	{
		float mX = player.transform.position.x;
		float pX, enemyX;
		
		float mY = player.transform.position.y;
		float pY, enemyY;
		
		pX = myTransform.position.x;
		pY = myTransform.position.y;
		
		enemyX = player.transform.position.x;
		enemyY = myTransform.position.y;
		
		float mAPythagoreanDistance = (Mathf.Sqrt(Mathf.Pow((enemyX - mX), 2) + Mathf.Pow((enemyY - mY), 2)));
		float pAPythagoreanDistance = (Mathf.Sqrt(Mathf.Pow((enemyX - pX), 2) + Mathf.Pow((enemyY - pY), 2)));
		
		float triangle = Mathf.Atan(pAPythagoreanDistance / mAPythagoreanDistance);
		triangle *= 180.0f;
		triangle /= 3.1415f;
		
		if(mY < pY) {
			triangle = 180.0f - triangle;
		}
		
		if(mX > pX) {
			triangle *= -1.0f;
		}
		
		return triangle;
	}
	
	/// <summary>
	/// Returns a z angle in degrees from who toward the player. It builds a right triangle with its
	/// corner at (player x, who y): the first distance is the vertical gap and the second the
	/// horizontal gap. The atan of horizontal over vertical, converted with 3.1415 for pi, is made
	/// 180 minus itself when the player is lower and negated when the player is to the right.
	/// Example: who at (0,0) and player at (3,3) give atan(1), about 45, then -45.
	/// </summary>
	private float RotateToPlayer(GameObject who)
	{
		float mX = player.transform.position.x;
		float pX, enemyX;
		
		float mY = player.transform.position.y;
		float pY, enemyY;
		
		pX = who.transform.position.x;
		pY = who.transform.position.y;
		
		enemyX = player.transform.position.x;
		enemyY = who.transform.position.y;
		
		float mAPythagoreanDistance = (Mathf.Sqrt(Mathf.Pow((enemyX - mX), 2) + Mathf.Pow((enemyY - mY), 2)));
		float pAPythagoreanDistance = (Mathf.Sqrt(Mathf.Pow((enemyX - pX), 2) + Mathf.Pow((enemyY - pY), 2)));
		
		float triangle = Mathf.Atan(pAPythagoreanDistance / mAPythagoreanDistance);
		triangle *= 180.0f;
		triangle /= 3.1415f;
		
		if(mY < pY) {
			triangle = 180.0f - triangle;
		}
		
		if(mX > pX) {
			triangle *= -1.0f;
		}
		
		return triangle;
	}

	/// <summary>
	/// Uses the same triangle method as RotateToPlayer(GameObject) to give the angle from pos_2
	/// toward pos_1. When the two y values match, the vertical gap is 0 and the float ratio is
	/// infinite, so the angle is about 90 before the sign rules apply.
	/// </summary>
	private float RotateToPoint(Vector3 pos_1, Vector3 pos_2)
	{
		float mX = pos_1.x;
		float pX, enemyX;
		
		float mY = pos_1.y;
		float pY, enemyY;
		
		pX = pos_2.x;
		pY = pos_2.y;
		
		enemyX = pos_1.x;
		enemyY = pos_2.y;
		
		float mAPythagoreanDistance = (Mathf.Sqrt(Mathf.Pow((enemyX - mX), 2) + Mathf.Pow((enemyY - mY), 2)));
		float pAPythagoreanDistance = (Mathf.Sqrt(Mathf.Pow((enemyX - pX), 2) + Mathf.Pow((enemyY - pY), 2)));
		
		float triangle = Mathf.Atan(pAPythagoreanDistance / mAPythagoreanDistance);
		triangle *= 180.0f;
		triangle /= 3.1415f;
		
		if(mY < pY) {
			triangle = 180.0f - triangle;
		}
		
		if(mX > pX) {
			triangle *= -1.0f;
		}
		
		return triangle;
	}
	
	/// <summary>
	/// Reuses the next slot in the 3500-bullet ring: it activates the bullet, places and rotates
	/// it, and sets speed and type on its bullet component. Resetting scale to 1 means scale checks
	/// such as localScale.x &gt;= 3 in phase 1 see only bullets fired as orbs.
	/// </summary>
	void SetBullet(Vector3 pos, float rot, float speed, int type)
	{
		bulletCount++;
		
		// Wraps after 3499 to stay within the 3500 slots that PoolBullets fills, though the array
		// holds 10000.
		if(bulletCount > 3499) {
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
	/// Same as the four-argument version but with a scale from the caller; phases 1, 3, 5 and 7 use
	/// it for orbs and other sized bullets.
	/// </summary>
	void SetBullet(Vector3 pos, float rot, float speed, int type, Vector3 scale)
	{
		bulletCount++;
		
		if(bulletCount > 3499) {
			bulletCount = 0;
		}
		
		bullet[bulletCount].SetActive(true);
		bullet[bulletCount].transform.position = pos;
		
		bullet[bulletCount].transform.localEulerAngles = new Vector3(0.0f, 0.0f, rot);
		bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
		bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
		
		bullet[bulletCount].transform.localScale = scale;
	}
	
	void SetBullet(Vector3 pos, bool rot_to_player, float speed, int type)
	{
		bulletCount++;
		
		if(bulletCount > 3499) {
			bulletCount = 0;
		}
		
		bullet[bulletCount].SetActive(true);
		bullet[bulletCount].transform.position = pos;
		
		if(rot_to_player) {
			bullet[bulletCount].transform.localEulerAngles = new Vector3(0.0f, 0.0f, RotateToPlayer(bullet[bulletCount]));
		}
		
		bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
		bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
		
		bullet[bulletCount].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}
	
	/// <summary>
	/// When rot_to_player is true, the bullet is aimed at the player from its new position; when it
	/// is false, the slot keeps the angle it last had. Phases 3 and 9 use this overload.
	/// </summary>
	void SetBullet(Vector3 pos, bool rot_to_player, float speed, int type, Vector3 scale)
	{
		bulletCount++;
		
		if(bulletCount > 3499) {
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
	
	IEnumerator LightShakeCamera()
	{
		for ( int i = 0; i < 10; i++ )
		{
			Camera.main.transform.position = new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f), -10.0f);
			yield return null;
		}
		
		Camera.main.transform.position = new Vector3(0.0f, 0.0f, -10.0f);
	}
	
	/// <summary>
	/// Jitters the main camera within ±0.2 on x and y for 200 frames, then returns it to (0, 0,
	/// -10), the same position the death code restores.
	/// </summary>
	IEnumerator ShakeCamera()
	{
		for ( int i = 0; i < 200; i++ )
		{
			Camera.main.transform.position = new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f), -10.0f);
			yield return null;
		}
		
		Camera.main.transform.position = new Vector3(0.0f, 0.0f, -10.0f);
	}
	
	/// <summary>
	/// Clears the pool in 35 steps of 100 slots, one step per frame, covering slots 0 to 3499. Each
	/// live bullet is switched off and replaced by a floating score of 100 to 999, which is also
	/// added to the player's score.
	/// </summary>
	IEnumerator ClearBullets()
	{
		for ( int i = 0; i < 35; i++ )
		{
			for ( int j = 0; j < 100; j++ )
			{
				if(bullet[j + i*100].activeSelf) {
					bullet[j + i*100].SetActive(false);
					
					int temp_score = Random.Range(100, 1000);
					GameObject ts = Instantiate(scoreParticle, bullet[j + i*100].transform.position, Quaternion.identity) as GameObject;
					ts.GetComponent<score_text_fade>().SetScore(temp_score);
					player.GetComponent<player>().AddScore(temp_score);
				}
			}
			
			yield return null;
		}
	}
	
	IEnumerator PoolBullets()
	{
		// Builds 3500 bullets, 20 per frame over 175 frames, off screen at (-100, -100), inactive,
		// and parented to the object tagged BulletHolder. Setting pooledBullets only after the
		// loop keeps Update and damage waiting until every slot exists.
		for(int k = 0; k < 175; k++) {
			for(int i = 0; i < 20; i++) {
				bullet[i + k*20] = Instantiate(bulletObject, new Vector3(-100.0f, -100.0f, 0.0f), Quaternion.identity) as GameObject;
				
				bullet[i + k*20].transform.parent = GameObject.FindGameObjectWithTag("BulletHolder").transform;
				
				bullet[i + k*20].SetActive(false);
			}
			
			yield return null;
		}
		
		pooledBullets = true;
	}
	
	/// <summary>
	/// Each pass fades the text and backing in at 1.5 alpha per second (about 0.67 seconds), waits
	/// for Space or Return, fades the text out, shows the next line and fades it in. The yield at
	/// the end of the outer loop makes the key check run once per frame.
	/// </summary>
	IEnumerator Dialogue()
	{
		while(showDialogue) {
			while(dialogueText.color.a < 1.0f) {
				dialogueText.color += new Color(0.0f, 0.0f, 0.0f, 1.5f*Time.deltaTime);
				
				dialogueBackground.GetComponent<SpriteRenderer>().color += new Color(0.0f, 0.0f, 0.0f, 1.5f*Time.deltaTime);
				
				yield return null;
			}
			
			if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return)) {
				while(dialogueText.color.a > 0.0f) {
					dialogueText.color -= new Color(0.0f, 0.0f, 0.0f, 1.5f*Time.deltaTime);
					
					yield return null;
				}
				
				dialogueCounter++;
				switch(dialogueCounter) {
					case 0:
						break;
					case 1:
						dialogueText.text = "A stray ship intersects\nyour path.";
						break;
					case 2:
						dialogueText.text = "You wonder if it's from the\nprevious attacker's fleet,";
						break;
					case 3:
						dialogueText.text = "or just a stray ship.";
						break;
					case 4:
						dialogueText.text = "You notice that it has\nbegan to charge its lasers,";
						break;
					case 5:
						dialogueText.text = "and that the ship\nappears hostile.";
						break;
					case 6:
						dialogueText.text = "Looks like one final battle\nfor you!";
						break;
					case 7:
						dialogueText.text = "Good luck, captain.";
						break;
					case 8:
						dialogueText.text = string.Empty;
						break;
				}
				
				while(dialogueText.color.a < 1.0f) {
					dialogueText.color += new Color(0.0f, 0.0f, 0.0f, 1.5f*Time.deltaTime);
					
					yield return null;
				}
			}
			
			// After the eighth key press, the text and backing fade out while the main camera's
			// AudioSource pitch rises by 0.1 per second until it is no longer below 1.1. Clearing
			// showDialogue then lets Update and damage start.
			if(dialogueCounter == 8) {
				while(dialogueText.color.a > 0.0f) {
					dialogueText.color -= new Color(0.0f, 0.0f, 0.0f, 1.5f*Time.deltaTime);
					dialogueBackground.GetComponent<SpriteRenderer>().color -= new Color(0.0f, 0.0f, 0.0f, 1.5f*Time.deltaTime);
					
					if(Camera.main.GetComponent<AudioSource>().pitch < 1.1f) {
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
