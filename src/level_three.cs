/*
 * Runs a timed stage of enemy waves followed by a boss fight, driven by a phase number that Update
 * advances one step each time that step's condition is met. Start builds fixed pools of inactive
 * enemy ships under the EnemyHolder object, and SetEnemyShip recycles them round-robin whenever a
 * wave fires. A 60-second countdown gates each wave; it starts only after Space leaves the intro
 * phase and stops while pause_system reports paused. At zero the boss appears and
 * BossHealthBarStartup swaps the timer for a fading-in boss health bar. The boss's health reaching
 * zero leads to a score screen, where Space hands off to level_switcher.
 */
using UnityEngine;
using System.Collections;

public class level_three : MonoBehaviour {
	public GUIText timerText;
	public GUIText levelDesc;
	public GUIText scoreText;

	public GUITexture healthBackground;
	public GUITexture healthOverlay;

	public GUITexture powerBackground;
	public GUITexture powerOverlay;

	public GUITexture bossHealth;
	public GUITexture bossHealthBackground;
	public GUITexture bossHealthOverlay;

	public GUITexture background1;
	public GUITexture background2;
	
	/// <summary>
	/// Seconds left before the boss. Update counts it down from 60 and clamps it at 0.
	/// </summary>
	private float timer;
	
	public GameObject[] enemyShip;
	public GameObject boss;
	public GameObject bossWarning;
	
	/// <summary>
	/// Per-type ship pools, sized in Start. Each counter holds the index SetEnemyShip handed out
	/// last.
	/// </summary>
	private GameObject[] shipOne;
	private GameObject[] shipTwo;
	private GameObject[] shipThree;
	private GameObject[] shipFour;
	private GameObject[] shipFive;
	
	private int shipOneCounter;
	private int shipTwoCounter;
	private int shipThreeCounter;
	private int shipFourCounter;
	private int shipFiveCounter;
	
	public GameObject player;

	/// <summary>
	/// Wave state machine: -1 waits for Space, 0 ramps the background, 1–10 and 20 fire waves, 11
	/// is the boss fight and 12 is the score screen.
	/// </summary>
	private int phase;
	
	/// <summary>
	/// background_timer counts seconds spent in phase -1. After 3 seconds the scroll ramps toward
	/// background_target_speed even before Space is pressed.
	/// </summary>
	private float background_target_speed;
	private float background_timer;
	void Start() {	
        timer = 60.0f;

		shipOne = new GameObject[5];
		shipTwo = new GameObject[20];
		shipThree = new GameObject[5];
		shipFour = new GameObject[5];
		shipFive = new GameObject[10];
		
		shipOneCounter = 0;
		shipTwoCounter = 0;
		shipThreeCounter = 0;
		shipFourCounter = 0;
		shipFiveCounter = 0;
		
		// One 20-step pass fills every pool: shipOne, shipThree and shipFour take a < 5, shipFive
		// takes a < 10 and shipTwo takes all 20, so each guard must match the array sizes above.
		// Ships are created far off-screen at (-50, -50) and stay inactive until SetEnemyShip
		// claims them.
		for(int a = 0; a < 20; a++) {
			if(a < 5) {
				shipOne[a] = Instantiate(enemyShip[0], new Vector3(-50.0f, -50.0f, 0.0f), Quaternion.identity) as GameObject;
				shipOne[a].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipOne[a].SetActive(false);

				shipThree[a] = Instantiate(enemyShip[2], new Vector3(-50.0f, -50.0f, 0.0f), Quaternion.identity) as GameObject;
				shipThree[a].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipThree[a].SetActive(false);

				shipFour[a] = Instantiate(enemyShip[3], new Vector3(-50.0f, -50.0f, 0.0f), Quaternion.identity) as GameObject;
				shipFour[a].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipFour[a].SetActive(false);
			}
			if(a < 10) {
				shipFive[a] = Instantiate(enemyShip[4], new Vector3(-50.0f, -50.0f, 0.0f), Quaternion.identity) as GameObject;
				shipFive[a].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipFive[a].SetActive(false);
			}
			
			shipTwo[a] = Instantiate(enemyShip[1], new Vector3(-50.0f, -50.0f, 0.0f), Quaternion.identity) as GameObject;
			shipTwo[a].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
			shipTwo[a].SetActive(false);
		}

		background_target_speed = 0.0f;
		// Phase -1 holds the countdown still until the player presses Space.
		phase = -1;
		background_timer = 0.0f;
    }

	void Update() {
		// The countdown runs only after the intro and while unpaused. The shown text is rounded,
		// so 54.6 reads as 55.
		if(timer >= 0.0f && phase > -1 && !gameObject.GetComponent<pause_system>().GetPaused()) {
			timer -= Time.deltaTime;

			timerText.text = Mathf.RoundToInt(timer).ToString();
		}

		if(phase == -1) {
			background_timer += Time.deltaTime;
			
			if(background_timer > 3.0f) {
				background_target_speed = -0.75f;
				
				// Speeds are negative, so the ramp keeps adding -0.01 per frame while the speed is
				// still at or above -0.75. Starting from a speed of 0, that takes 76 frames and
				// ends at -0.76.
				if(background1.GetComponent<background_scroll>().GetSpeed() >= background_target_speed) {
					background1.GetComponent<background_scroll>().AddSpeed(-0.01f);
					background2.GetComponent<background_scroll>().AddSpeed(-0.01f);
				}
			}
		}

		// Clamping to exactly 0 before the switch lets case 10's timer <= 0 test succeed once the
		// countdown runs out.
		if(timer <= 0.0f) {
			timer = 0.0f;
		}

		// Bars grow from a fixed left edge. A player value of 100 gives a 150-pixel width starting
		// at -75, and the boss bar spans 350 pixels from -175.
		healthOverlay.pixelInset = new Rect(-75, -5, player.GetComponent<player>().GetHealthPct() * 1.5f, 10);
        powerOverlay.pixelInset = new Rect(-75, -5, player.GetComponent<player>().GetPowerPct() * 1.5f, 10);
		
		bossHealth.pixelInset = new Rect(-175, -10, boss.GetComponent<boss_three>().GetHealthPct() * 3.5f, 20);

		// This is evaluated before the switch, so the boss's death during the idle phase 11 jumps
		// to the score screen on the same frame.
		if(phase > 10 && boss.GetComponent<boss_three>().GetHealthPct() <= 0) {
			phase = 12;
		}
		
		// Each timed case fires its wave on the first frame its threshold is met and then moves
		// on, so no wave repeats.
		switch(phase) {
			case -1:
				if(Input.GetKeyDown(KeyCode.Space)) {
					if(levelDesc.GetComponent<fade_guitext_in>().enabled == false) {
						levelDesc.GetComponent<fade_guitext_in>().enabled = true;
					}
					
					background_target_speed = -0.75f;

					phase = 0;
					
					// The opening wave is two type-4 ships at x = -2 and x = 2.
					for(int a = 0; a < 2; a++) {
						SetEnemyShip(new Vector3(-2.0f + a * 4, 5.5f, 0.0f), 4);
					}
				}
				break;
			case 0:
				// Phase 0 keeps speeding up the background until it reaches background_target_speed,
				// and only then do timed waves begin. That means the first wave can start later than
				// 55 seconds if this takes a while.
				if(background1.GetComponent<background_scroll>().GetSpeed() >= background_target_speed) {
					background1.GetComponent<background_scroll>().AddSpeed(-0.01f);
					background2.GetComponent<background_scroll>().AddSpeed(-0.01f);
				}
				else {
					phase = 1;
				}
				break;
			case 1:
				if(timer <= 55.0f) {
					SetEnemyShip(new Vector3(0.0f, 5.5f, 0.0f), 3);
					
					phase = 2;
				}
				break;
			case 2:
				if(timer <= 50.0f) {
					// Five type-1 ships appear at random x in [-4, 4].
					for(int a = 0; a < 5; a++) {
						SetEnemyShip(new Vector3(Random.Range(-4.0f, 4.0f), 5.5f, 0.0f), 1);
	
						phase = 3;
					}
				}
				break;
			case 3:
				if(timer <= 45.0f) {
					// Two stacks of five type-1 ships, at x = -3 and x = 3 (a * 6).
					for(int a = 0; a < 2; a++) {
						for(int b = 0; b < 5; b++) {
							SetEnemyShip(new Vector3(-3.0f + a * 6, 5.5f, 0.0f), 1);

							phase = 20;
						}
					}
				}
				break;
			// Phase 20 runs between phases 3 and 4, so the phase assignments set the sequence, not
			// the case numbers.
			case 20:
				if(timer <= 40.0f) {
					for(int a = 0; a < 3; a++) {
						SetEnemyShip(new Vector3(-6.0f, 5.5f, 0.0f), 1);
						
						phase = 4;
					}
				}
				break;
			case 4:
				if(timer <= 35.0f) {
					// Three type-0 ships stack at the centre, and type-2 ships appear at x = -3
					// and x = 3.
					for(int a = 0; a < 3; a++) {
						SetEnemyShip(new Vector3(0.0f, 5.5f, 0.0f), 0);
						
						if(a < 2) {
							SetEnemyShip(new Vector3(-3.0f + a * 6, 5.5f, 0.0f), 2);
						}
					}
					
					phase = 5;
				}
				break;
			case 5:
				if(timer <= 25.0f) {
					// Type-4 ships appear at x = -3, 0 and 3.
					for(int a = 0; a < 3; a++) {
						SetEnemyShip(new Vector3(-3.0f + a * 3, 5.5f, 0.0f), 4);
						
						phase = 6;
					}
				}
				break;
			case 6:
				if(timer <= 20.0f) {
					// Ten type-1 ships appear at random x. The 20-slot pool reuses earlier type-1
					// ships only once its counter wraps.
					for(int b = 0; b < 10; b++) {
						SetEnemyShip(new Vector3(Random.Range(-4.0f, 4.0f), 5.5f, 0.0f), 1);

						phase = 7;
					}
				}
				break;
			case 7:
				if(timer <= 15.0f) {
					// x = -1.5 + a gives four type-3 ships at -1.5, -0.5, 0.5 and 1.5.
					for(int a = 0; a < 4; a++) {
						SetEnemyShip(new Vector3(-1.5f + a * 1, 5.5f, 0.0f), 3);
						
						phase = 8;
					}
				}
				break;
			case 8:
				if(timer <= 10.0f) {
					// Type-4 ships appear at -3.5, 0 and 3.5.
					for(int a = 0; a < 3; a++) {
						SetEnemyShip(new Vector3(-3.5f + a * 3.5f, 5.5f, 0.0f), 4);
						
						phase = 9;
					}
				}
				break;
			case 9:
				if(timer <= 5.0f) {
					for(int b = 0; b < 10; b++) {
						SetEnemyShip(new Vector3(Random.Range(-4.5f, 4.5f), 5.5f, 0.0f), 1);
						
						phase = 10;
					}
				}
				break;
			case 10:
				// Boss phase: the boss is placed at (0, 6). The bar coroutine is stopped by name
				// before it starts, so only one copy fades the bar.
				if(timer <= 0.0f) {
					boss.SetActive(true);
					bossWarning.GetComponent<boss_warning>().PlayWarning();
					boss.transform.position = new Vector3(0.0f, 6.0f, 0.0f);
					
					StopCoroutine("BossHealthBarStartup");
					StartCoroutine("BossHealthBarStartup");

					phase = 11;
				}
				break;
			// Phase 11 idles, and leaving it depends on the boss-health check above the switch.
			case 11:
				break;
			case 12:
				// The score text is rebuilt every frame. The first frame turns on the fade, and
				// Space is read only on later frames, once the fade is already enabled and the
				// game is unpaused.
				scoreText.text = "Score:\n" + GameObject.FindGameObjectWithTag("Player").GetComponent<player>().GetScore().ToString() + "\n\n\nPress SPACE to\nContinue!";
				
				if(scoreText.GetComponent<fade_guitext_in>().enabled == false) {
					scoreText.GetComponent<fade_guitext_in>().enabled = true;
				}
				else if(Input.GetKeyDown(KeyCode.Space) && !gameObject.GetComponent<pause_system>().GetPaused()) {
					GameObject levelHandler = GameObject.FindGameObjectWithTag("LevelSwitcher");
					levelHandler.GetComponent<level_switcher>().LoadLevel(4, 1.0f, 1.0f);
				}
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// A round-robin pool: the counter advances before use, so the first call uses slot 1 and slot
	/// 0 comes only after the wrap. For the 5-slot pools, calls go 1, 2, 3, 4, 0, 1. A slot still
	/// in play is pulled back, reset and moved, and a type outside 0–4 spawns nothing.
	/// </summary>
	private void SetEnemyShip(Vector3 pos, int type) {
		if(type == 0) {
			shipOneCounter ++;
			
			if(shipOneCounter > 5 - 1) {
				shipOneCounter = 0;
			}
			
			shipOne[shipOneCounter].SetActive(true);
			shipOne[shipOneCounter].GetComponent<enemy_ship_one>().Reset();
			
			shipOne[shipOneCounter].transform.position = pos;
		}
		if(type == 1) {
			shipTwoCounter ++;
			
			if(shipTwoCounter > 20 - 1) {
				shipTwoCounter = 0;
			}
			
			shipTwo[shipTwoCounter].SetActive(true);
			shipTwo[shipTwoCounter].GetComponent<enemy_ship_two>().Reset();
			
			shipTwo[shipTwoCounter].transform.position = pos;
		}
		if(type == 2) {
			shipThreeCounter ++;
			
			if(shipThreeCounter > 5 - 1) {
				shipThreeCounter = 0;
			}
			
			shipThree[shipThreeCounter].SetActive(true);
			shipThree[shipThreeCounter].GetComponent<enemy_ship_three>().Reset();
			
			shipThree[shipThreeCounter].transform.position = pos;
		}
		if(type == 3) {
			shipFourCounter ++;
			
			if(shipFourCounter > 5 - 1) {
				shipFourCounter = 0;
			}
			
			shipFour[shipFourCounter].SetActive(true);
			shipFour[shipFourCounter].GetComponent<enemy_ship_four>().Reset();
			
			shipFour[shipFourCounter].transform.position = pos;
		}
		if(type == 4) {
			shipFiveCounter ++;
			
			if(shipFiveCounter > 10 - 1) {
				shipFiveCounter = 0;
			}
			
			shipFive[shipFiveCounter].SetActive(true);
			shipFive[shipFiveCounter].GetComponent<enemy_ship_five>().Reset();
			
			shipFive[shipFiveCounter].transform.position = pos;
			// Type-5 ships are turned 180 degrees about z on every spawn.
			shipFive[shipFiveCounter].transform.localEulerAngles = new Vector3(0.0f, 0.0f, 180.0f);
		}
	}
	
	/// <summary>
	/// Fades the timer text out at 2 alpha per second (half a second from full) and hides it. It
	/// then fades the boss bar frame in at the same rate, then the fill at 1 per second. The outer
	/// loop body runs once, because setupBar is set at its end.
	/// </summary>
	private IEnumerator BossHealthBarStartup() {
		bool setupBar = false;
						
		while(setupBar == false) {
			while(timerText.color.a > 0.0f) {
				timerText.color -= new Color(0.0f, 0.0f, 0.0f, 2.0f * Time.deltaTime);
				
				yield return null;
			}
			
			timerText.enabled = false;
						
			bossHealthBackground.enabled = true;
			bossHealthOverlay.enabled = true;
			
			while(bossHealthBackground.color.a < 1.0f) {
				bossHealthBackground.color += new Color(0.0f, 0.0f, 0.0f, 2.0f * Time.deltaTime);
				bossHealthOverlay.color += new Color(0.0f, 0.0f, 0.0f, 2.0f * Time.deltaTime);
				yield return null;
			}

			bossHealth.enabled = true;
			
			while(bossHealth.color.a < 1.0f) {
				bossHealth.color += new Color(0.0f, 0.0f, 0.0f, 1.0f * Time.deltaTime);
				
				yield return null;
			}
			
			setupBar = true;
			
			yield return null;
		}
	}
}
