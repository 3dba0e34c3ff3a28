/*
 * Runs the sixth stage as a timer-driven state machine on a 30-second clock, with seven pooled
 * enemy types. Space starts the clock, and timed waves run until it reaches zero, when the boss
 * appears and its health bar fades in. Next, a coroutine slows both scrolling backgrounds to a
 * stop. Once the boss drops below half health, their speeds are lowered toward -1. A boss health
 * of zero shows the score screen, and Space then asks the LevelSwitcher object to load scene 8.
 */
using System.Collections;
using UnityEngine;

public class level_six : MonoBehaviour {
	public GUIText timerText;
	public GUIText levelDesc;
	public GUIText scoreText;
	public GUITexture healthBackground, healthOverlay;
	public GUITexture powerBackground, powerOverlay;
	public GUITexture bossHealth, bossHealthBackground, bossHealthOverlay;
	public GUITexture background1, background2;
	
	float timer;
	
	public GameObject[] enemyShip;
	public GameObject boss, bossWarning;
	
	/// <summary>
	/// Pool n holds copies of enemyShip[n] for types 0 to 6. Pool sizes are 5, 20, 15, 5, 15, 5 and
	/// 10, and each counter wraps after its pool's last index.
	/// </summary>
	GameObject[] shipOne, shipTwo, shipThree, shipFour, shipFive, shipSix, shipSeven;
	int shipOneCounter, shipTwoCounter, shipThreeCounter, shipFourCounter, shipFiveCounter, shipSixCounter, shipSevenCounter;
	public GameObject player;
	
	/// <summary>
	/// -1 waits for Space, 0 to 7 are timed waves and the boss entry, 8 stops the backgrounds, 9 is
	/// the boss fight and 10 is the score screen.
	/// </summary>
	int phase;
	
	void Start() {
		timer = 30f;
		
		shipOne = new GameObject[5];
		shipTwo = new GameObject[20];
		shipThree = new GameObject[15];
		shipFour = new GameObject[5];
		shipFive = new GameObject[15];
		shipSix = new GameObject[5];
		shipSeven = new GameObject[10];
		
		shipOneCounter = 0;
		shipTwoCounter = 0;
		shipThreeCounter = 0;
		shipFourCounter = 0;
		shipFiveCounter = 0;
		shipSixCounter = 0;
		shipSevenCounter = 0;
		
		// Twenty passes cover the largest pool, and the i < 5, i < 10 and i < 15 guards fill the
		// smaller ones. Each ship is parked at (-50, -50), parented under EnemyHolder and
		// deactivated.
		for(int i=0; i<20; i++) {
			if(i < 5) {
				shipOne[i] = Instantiate(enemyShip[0], new Vector3(-50f, -50f, 0f), Quaternion.identity) as GameObject;
				shipOne[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipOne[i].SetActive(false);
				
				shipFour[i] = Instantiate(enemyShip[3], new Vector3(-50f, -50f, 0f), Quaternion.identity) as GameObject;
				shipFour[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipFour[i].SetActive(false);
				
				shipSix[i] = Instantiate(enemyShip[5], new Vector3(-50f, -50f, 0f), Quaternion.identity) as GameObject;
				shipSix[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipSix[i].SetActive(false);
			}
			if(i < 10) {
				shipSeven[i] = Instantiate(enemyShip[6], new Vector3(-50f, -50f, 0f), Quaternion.identity) as GameObject;
				shipSeven[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipSeven[i].SetActive(false);
			}
			if(i < 15) {
				shipThree[i] = Instantiate(enemyShip[2], new Vector3(-50f, -50f, 0f), Quaternion.identity) as GameObject;
				shipThree[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipThree[i].SetActive(false);
				
				shipFive[i] = Instantiate(enemyShip[4], new Vector3(-50f, -50f, 0f), Quaternion.identity) as GameObject;
				shipFive[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipFive[i].SetActive(false);
			}
			
			shipTwo[i] = Instantiate(enemyShip[1], new Vector3(-50f, -50f, 0f), Quaternion.identity) as GameObject;
			shipTwo[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
			shipTwo[i].SetActive(false);
		}
		
		phase = -1;
	}
	
	void Update() {
		//Update timer
		if(timer >= 0f && !(phase < 0 || gameObject.GetComponent<pause_system> ().GetPaused () == true)) {
			timer -= Time.deltaTime;
			timerText.text = Mathf.RoundToInt(timer).ToString();
		}
		
		if(timer <= 0f) {
			timer = 0f;
		}
		
		//Update health and power
		healthOverlay.pixelInset = new Rect(-75f, -5f, player.GetComponent<player> ().GetHealthPct() * 1.5f, 10f);
		powerOverlay.pixelInset = new Rect(-75f, -5f, player.GetComponent<player> ().GetPowerPct() * 1.5f, 10f);
		
		//Phase activation
		if(phase > 7) {
			bossHealth.pixelInset = new Rect(-175f, -10f, boss.GetComponent<boss_six>().GetHealthPct() * 3.5f, 20f);
		}
		
		if(phase > 7 && boss.GetComponent<boss_six>().GetHealthPct() <= 0f) {
			phase = 10;
		}
		
		switch(phase) {
			case -1:
				if(Input.GetKeyDown (KeyCode.Space)) {
					if(!levelDesc.GetComponent<fade_guitext_in>().enabled) {
						levelDesc.GetComponent<fade_guitext_in>().enabled = true;
					}
					phase = 0;
				}
				break;
			case 0:
				// With a 30-second start this fires on the first counted frame.
				if(timer <= 30f) {
					SetEnemyShip(new Vector3(0f, 5.5f, 0f), 5);
					phase++;
				}
				break;
			case 1:
				if(timer <= 25f) {
					for(int i=0; i<2; i++) {
						// Two type-6 ships at x = -2 and 2.
						SetEnemyShip(new Vector3(-2f+i*4, 5.5f, 0f), 6);
					}
					phase++;
				}
				break;
			case 2:
				if(timer <= 20f) {
					for(int i=0; i<3; i++) {
						// Three type-4 ships at x = -2, 0 and 2.
						SetEnemyShip(new Vector3(-2f+i*2, 5.5f, 0f), 4);
					}
					phase++;
				}
				break;
			case 3:
				// Phases 3, 5 and 6 spawn nothing; they only advance when the timer passes their
				// threshold.
				if(timer <= 15f) {
					phase++;
				}
				break;
			case 4:
				if(timer <= 10f) {
					for(int i=0; i<2; i++) {
						// Two type-6 pool ships (type 5) at x = -3 and 3.
						SetEnemyShip(new Vector3(-3f+i*6, 5.5f, 0f), 5);
					}
					phase++;
				}
				break;
			case 5:
				if(timer <= 5f) {
					phase++;
				}
				break;
			case 6:
				if(timer <= 0f) {
					phase++;
				}
				break;
			case 7:
				// Phase 6 already waited for zero, so this runs on the next frame.
				if(timer <= 0f) {
					//BOSS
					boss.SetActive(true);
					bossWarning.GetComponent<boss_warning>().PlayWarning();
					boss.transform.position = new Vector3(0f, 6f, 0f);
					StopCoroutine("BossHealthBarStartup");
					StartCoroutine("BossHealthBarStartup");
					phase++;
				}
				break;
			case 8:
				// SwitchBackground itself moves phase to 9 once the backgrounds have stopped.
				StartCoroutine ("SwitchBackground");
				break;
			case 9:
				// Below half boss health, each frame lowers both speeds by 0.01 until background1
				// reaches -1; starting from 0 this takes about 100 frames.
				if(boss.GetComponent<boss_six>().GetHealthPct() < 50f && background1.GetComponent<background_scroll>().GetSpeed() > -1f) {
					background1.GetComponent<background_scroll>().AddSpeed(-0.01f);
					background2.GetComponent<background_scroll>().AddSpeed(-0.01f);
				}
				break;
			case 10:
				//END LEVEL
				scoreText.text = "Score:\n" + GameObject.FindGameObjectWithTag("Player").GetComponent<player> ().GetScore().ToString() + "\n\n\nPress SPACE to\nContinue!";
				if(!scoreText.GetComponent<fade_guitext_in>().enabled) {
					scoreText.GetComponent<fade_guitext_in>().enabled = true;
				} else {
					if(Input.GetKeyDown (KeyCode.Space) && !gameObject.GetComponent<pause_system> ().GetPaused ()) {
						GameObject levelSwitcher = GameObject.FindGameObjectWithTag("LevelSwitcher");
						levelSwitcher.GetComponent<level_switcher>().LoadLevel(8, 1f, 1f);
					}
				}
				break;
		}
	}
	
	/// <summary>
	/// Activates, resets and places the next ship in that type's pool. Counters are incremented
	/// before use, so a 15-slot pool gives slots 1 to 14 and then 0. Types outside 0 to 6 do
	/// nothing.
	/// </summary>
	void SetEnemyShip(Vector3 pos, int type) {
		if(type == 0) {
			shipOneCounter++;
			if(shipOneCounter > 4) {
				shipOneCounter = 0;
			}
			
			shipOne[shipOneCounter].SetActive(true);
			shipOne[shipOneCounter].GetComponent<enemy_ship_one>().Reset();
			shipOne[shipOneCounter].transform.position = pos;
		}
		
		if(type == 1) {
			shipTwoCounter++;
			if(shipTwoCounter > 19) {
				shipTwoCounter = 0;
			}
	
			shipTwo[shipTwoCounter].SetActive(true);
			shipTwo[shipTwoCounter].GetComponent<enemy_ship_two>().Reset();
			shipTwo[shipTwoCounter].transform.position = pos;
		}
		
		if(type == 2) {
			shipThreeCounter++;
			if(shipThreeCounter > 14) {
				shipThreeCounter = 0;
			}
	
			shipThree[shipThreeCounter].SetActive(true);
			shipThree[shipThreeCounter].GetComponent<enemy_ship_three>().Reset();
			shipThree[shipThreeCounter].transform.position = pos;
		}
		
		if(type == 3) {
			shipFourCounter++;
			if(shipFourCounter > 4) {
				shipFourCounter = 0;
			}
			
			shipFour[shipFourCounter].SetActive(true);
			shipFour[shipFourCounter].GetComponent<enemy_ship_four>().Reset();
			shipFour[shipFourCounter].transform.position = pos;
		}
		
		if(type == 4) {
			shipFiveCounter++;
			if(shipFiveCounter > 14) {
				shipFiveCounter = 0;
			}
	
			shipFive[shipFiveCounter].SetActive(true);
			shipFive[shipFiveCounter].GetComponent<enemy_ship_five>().Reset();
			shipFive[shipFiveCounter].transform.position = pos;
			// Type-4 ships are also turned 180 degrees about z each time they spawn.
			shipFive[shipFiveCounter].transform.localEulerAngles = new Vector3(0f, 0f, 180f);
		}
		
		if(type == 5) {
			shipSixCounter++;
			if(shipSixCounter > 4) {
				shipSixCounter = 0;
			}
			
			shipSix[shipSixCounter].SetActive(true);
			shipSix[shipSixCounter].GetComponent<enemy_ship_six>().Reset();
			shipSix[shipSixCounter].transform.position = pos;
		}
		
		if(type == 6) {
			shipSevenCounter++;
			if(shipSevenCounter > 9) {
				shipSevenCounter = 0;
			}
	
			shipSeven[shipSevenCounter].SetActive(true);
			shipSeven[shipSevenCounter].GetComponent<enemy_ship_seven>().Reset();
			shipSeven[shipSevenCounter].transform.position = pos;
		}
	}
	
	/// <summary>
	/// Moves the main camera to random points within 0.2 units on x and y for 25 frames, then
	/// returns it to (0, 0, -10).
	/// </summary>
	IEnumerator ShakeCamera() {
		for(int i=0; i<25; i++) {
			Camera.main.transform.position = new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f), -10f);
			yield return null;
		}
		Camera.main.transform.position = new Vector3(0f, 0f, -10f);
	}
	
	/// <summary>
	/// Raises both speeds by 0.00005 per frame while background1 is still negative; a speed of
	/// -0.01, for example, needs 200 frames. It then sets both speeds to exactly 0, because the
	/// last step can overshoot past zero.
	/// </summary>
	IEnumerator SwitchBackground() {
		while(background1.GetComponent<background_scroll>().GetSpeed() < 0f) {
			background1.GetComponent<background_scroll>().AddSpeed(0.00005f);
			background2.GetComponent<background_scroll>().AddSpeed(0.00005f);
			yield return null;
		}
		background1.GetComponent<background_scroll>().SetSpeed(0f);
		background2.GetComponent<background_scroll>().SetSpeed(0f);
		phase = 9;
	}
	
	/// <summary>
	/// Fades the timer text out at 2 alpha per second and disables it. It then fades in the bar
	/// background and overlay at that rate and the fill at 1 per second, and the outer loop ends
	/// after one pass.
	/// </summary>
	IEnumerator BossHealthBarStartup() {
		bool setupBar = false;
		while(!setupBar) {
			while(timerText.color.a > 0f) {
				timerText.color -= new Color(0f, 0f, 0f, 2f*Time.deltaTime);
				yield return null;
			}
			timerText.enabled = false;
			
			bossHealthBackground.enabled = true;
			bossHealthOverlay.enabled = true;
			while(bossHealthBackground.color.a < 1f) {
				bossHealthBackground.color += new Color(0f, 0f, 0f, 2f*Time.deltaTime);
				bossHealthOverlay.color += new Color(0f, 0f, 0f, 2f*Time.deltaTime);
				yield return null;
			}
			
			bossHealth.enabled = true;
			while(bossHealth.color.a < 1f) {
				bossHealth.color += new Color(0f, 0f, 0f, 1f*Time.deltaTime);
				yield return null;
			}
			setupBar = true;
			yield return null;
		}
	}
}
