/*
 * Runs one timed stage of a shooter: it pools enemy ships, releases scripted waves as a 120-second
 * countdown passes set marks, then brings in a boss and shows the score. Start fills seven pools
 * of inactive ships, and Update steps through an integer phase that moves forward once each mark
 * is reached. SetEnemyShip takes the next ship from a pool in turn, and the BossHealthBarStartup
 * coroutine swaps the timer display for the boss bar. Phase and timer are shared by Update and the
 * pause check, and only a Space press moves the stage out of its waiting state.
 */
using UnityEngine;
using System.Collections;

public class level_five : MonoBehaviour {
	public GUIText timerText, levelDesc, scoreText;
	public GUITexture healthBackground, healthOverlay, powerBackground, powerOverlay;
	public GUITexture bossHealth, bossHealthBackground, bossHealthOverlay;
	public GUITexture background1, background2;
	
	/// <summary>
	/// Seconds left before the boss arrives. It starts at 120 and counts down only after the
	/// opening Space press, and wave phases fire as it drops past each threshold.
	/// </summary>
	private float timer;
	
	public GameObject[] enemyShip;
	public GameObject boss, bossWarning;
	/// <summary>
	/// Ship pools, one per enemy type. Sizes are 5, 20, 15, 5, 15, 5 and 10, and SetEnemyShip uses
	/// each array's size as its wrap limit.
	/// </summary>
	private GameObject[] shipOne, shipTwo, shipThree, shipFour, shipFive, shipSix, shipSeven;
	/// <summary>
	/// Each counter holds the slot used most recently in its pool. It is raised before use, so the
	/// first ship handed out is at index 1.
	/// </summary>
	private int shipOneCounter, shipTwoCounter, shipThreeCounter, shipFourCounter, shipFiveCounter, shipSixCounter, shipSevenCounter;

	public GameObject player;
	
	/// <summary>
	/// Stage state: -1 waits for Space, 0 to 24 release waves, 25 spawns the boss, 26 is the boss
	/// fight and 27 is the score screen.
	/// </summary>
	private int phase;
	
	void Start () {
		timer = 120.0f;
		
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
		
		// Twenty passes match the largest pool, and the nested bounds fill the smaller pools on
		// the early passes. Every ship is parked at (-50, -50) and deactivated until SetEnemyShip
		// calls it up.
		for(int i = 0; i < 20; i++) {
			if(i < 5) {
				shipOne[i] = Instantiate(enemyShip[0], new Vector3(-50.0f, -50.0f, 0.0f), Quaternion.identity) as GameObject;
				shipOne[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipOne[i].SetActive(false);

				shipFour[i] = Instantiate(enemyShip[3], new Vector3(-50.0f, -50.0f, 0.0f), Quaternion.identity) as GameObject;
				shipFour[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipFour[i].SetActive(false);

				shipSix[i] = Instantiate(enemyShip[5], new Vector3(-50.0f, -50.0f, 0.0f), Quaternion.identity) as GameObject;
				shipSix[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipSix[i].SetActive(false);
			}
			if(i < 10) {
				shipSeven[i] = Instantiate(enemyShip[6], new Vector3(-50.0f, -50.0f, 0.0f), Quaternion.identity) as GameObject;
				shipSeven[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipSeven[i].SetActive(false);
			}
			if(i < 15) {
				shipThree[i] = Instantiate(enemyShip[2], new Vector3(-50.0f, -50.0f, 0.0f), Quaternion.identity) as GameObject;
				shipThree[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipThree[i].SetActive(false);

				shipFive[i] = Instantiate(enemyShip[4], new Vector3(-50.0f, -50.0f, 0.0f), Quaternion.identity) as GameObject;
				shipFive[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipFive[i].SetActive(false);
			}
			shipTwo[i] = Instantiate(enemyShip[1], new Vector3(-50.0f, -50.0f, 0.0f), Quaternion.identity) as GameObject;
			shipTwo[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
			shipTwo[i].SetActive(false);
		}
		
		// Start in the waiting state, so the timer stays frozen until Space is pressed.
		phase = -1;
	}

	void Update () {
		// The countdown runs only after the stage has begun and while the pause system reports not
		// paused.
		if(timer >= 0 && phase > -1 && !gameObject.GetComponent<pause_system>().GetPaused()) {
			timer -= Time.deltaTime;
			timerText.text = Mathf.RoundToInt(timer).ToString();
		}

		// A frame's deltaTime can push the timer below zero, so it is clamped and the display and
		// the phase checks settle at 0.
		if(timer <= 0.0f) {
			timer = 0.0f;
		}
		
		// The bar width is the percentage times 1.5 from a left edge at -75, so a value of 100
		// gives 150 pixels spanning -75 to +75.
		healthOverlay.pixelInset = new Rect(-75.0f, -5.0f, player.GetComponent<player>().GetHealthPct() * 1.5f, 10.0f);
		powerOverlay.pixelInset = new Rect(-75.0f, -5.0f, player.GetComponent<player>().GetPowerPct() * 1.5f, 10.0f);
		
		// The boss bar is sized only after phase 25 has spawned the boss. A value of 100 gives 3.5
		// × 100 = 350 pixels starting at -175.
		if(phase > 25) {
			bossHealth.pixelInset = new Rect(-175.0f, -10.0f, boss.GetComponent<boss_five>().GetHealthPct() * 3.5f, 20.0f);
		}
		
		// Once the boss's health reaches zero, the stage jumps to the score screen from any boss
		// phase. This check runs again every frame after that.
		if(phase > 25 && boss.GetComponent<boss_five>().GetHealthPct() <= 0.0f) {
			phase = 27;
		}
		
		switch(phase) {
			case -1:
				if(Input.GetKeyDown(KeyCode.Space)) {
					if(levelDesc.GetComponent<fade_guitext_in>().enabled != true) {
						levelDesc.GetComponent<fade_guitext_in>().enabled = true;
					}
					phase = 0;
				}
				break;
			
			case 0:
				// The timer starts at 120, so this is true on the first frame after Space and the
				// first wave spawns at once.
				if(timer <= 120.0f) {
					for(int i = 0; i < 10; i++) {
						// Unity's integer Random.Range leaves out its upper bound, so y is a whole
						// number from -3 to 2. Ten ships use half of the 20-slot pool, and phase 1
						// uses the other half.
						SetEnemyShip(new Vector3(-4.5f, Random.Range(-3, 3), 0.0f), 1);
					}
					
					phase += 1;
				}
				break;
			
			case 1:
				if(timer <= 115.0f) {
					for(int i = 0; i < 10; i++) {
						SetEnemyShip(new Vector3(4.5f, Random.Range(-3, 3), 0.0f), 1);
					}
					
					phase += 1;
				}
				break;
			
			case 2:
				if(timer <= 110.0f) {
					for(int i = 0; i < 3; i++) {
						// With i from 0 to 2, x is -3, 0 and 3, giving three evenly spaced ships
						// just above the top edge.
						SetEnemyShip(new Vector3(-3 + (i * 3), 5.5f, 0.0f), 2);
					}
					
					phase += 1;
				}
				break;
			
			case 3:
				if(timer <= 108.0f) {
					for(int i = 0; i < 2; i++) {
						// With i at 0 and 1, x is -1.5 and 1.5.
						SetEnemyShip(new Vector3(-1.5f + (i * 3), 5.5f, 0.0f), 4);
					}
					
					phase += 1;
				}
				break;
				
			case 4:
				if(timer <= 105.0f) {
					for(int i = 0; i < 3; i++) {
						SetEnemyShip(new Vector3(-3 + (i * 3), 5.5f, 0.0f), 4);
					}
					
					phase += 1;
				}
				break;
				
			case 5:
				if(timer <= 95.0f) {
					SetEnemyShip(new Vector3(0.0f, 5.5f, 0.0f), 6);
					
					phase += 1;
				}
				break;
			
			case 6:
				if(timer <= 90.0f) {
					for(int i = 0; i < 2; i++) {
						SetEnemyShip(new Vector3(-2 + (i * 4), 5.5f, 0.0f), 6);
					}
					
					phase += 1;
				}
				break;
			
			case 7:
				if(timer <= 85.0f) {
					for(int i = 0; i < 2; i++) {
						SetEnemyShip(new Vector3(-3 + (i * 6), 5.5f, 0.0f), 3);
					}
					
					phase += 1;
				}
				break;
			
			case 8:
				if(timer <= 80.0f) {
					for(int i = 0; i < 5; i++) {
						SetEnemyShip(new Vector3(Random.Range(-4, 4), 5.5f, 0.0f), 1);
					}
					
					phase += 1;
				}
				break;
			
			case 9:
				if(timer <= 75.0f) {
					for(int i = 0; i < 10; i++) {
						SetEnemyShip(new Vector3(Random.Range(-4, 4), 5.5f, 0.0f), 1);
					}
					
					phase += 1;
				}
				break;
			
			case 10:
				if(timer <= 70.0f) {
					for(int i = 0; i < 3; i++) {
						SetEnemyShip(new Vector3(-3 + (i * 3), 5.5f, 0.0f), 4);
					}
					
					phase += 1;
				}
				break;
			
			case 11:
				if(timer <= 65.0f) {
					for(int i = 0; i < 2; i++) {
						SetEnemyShip(new Vector3(-1.5f + (i * 3), 5.5f, 0.0f), 4);
					}
					
					phase += 1;
				}
				break;
			
			case 12:
				if(timer <= 60.0f) {
					for(int i = 0; i < 5; i++) {
						// With i from 0 to 4, x is -3, -1.8, -0.6, 0.6 and 1.8, a row entering
						// from below.
						SetEnemyShip(new Vector3(-3 + (i * 1.2f), -6.0f, 0.0f), 0);
					}
					
					phase += 1;
				}
				break;
			
			case 13:
				if(timer <= 55.0f) {
					for(int i = 0; i < 3; i++) {
						SetEnemyShip(new Vector3(-3 + (i * 3), 5.5f, 0.0f), 6);
					}
					
					phase += 1;
				}
				break;
			
			case 14:
				if(timer <= 45.0f) {
					for(int i = 0; i < 5; i++) {
						SetEnemyShip(new Vector3(Random.Range(-3, 3), -5.5f, 0.0f), 1);
					}
					
					phase += 1;
				}
				break;
			
			case 15:
				if(timer <= 40.0f) {
					for(int i = 0; i < 5; i++) {
						SetEnemyShip(new Vector3(-3 + (i * 1.2f), -6.0f, 0.0f), 0);
					}
					
					phase += 1;
				}
				break;
			
			case 16:
				if(timer <= 35.0f) {
					for(int i = 0; i < 2; i++) {
						SetEnemyShip(new Vector3(-2.5f + (i * 5), 6.0f, 0.0f), 6);
					}
					
					phase += 1;
				}
				break;
			
			case 17:
				if(timer <= 25.0f) {
					for(int i = 0; i < 1; i++) {
						// The loop runs once, with x = -2.5.
						SetEnemyShip(new Vector3(-2.5f + (i * 5), -6.0f, 0.0f), 6);
					}
					
					phase += 1;
				}
				break;
			
			case 18:
				if(timer <= 20.0f) {
					for(int i = 0; i < 5; i++) {
						SetEnemyShip(new Vector3(Random.Range(-4, 4), 5.5f, 0.0f), 1);
					}
					
					phase += 1;
				}
				break;
			
			case 19:
				if(timer <= 15.0f) {
					for(int i = 0; i < 5; i++) {
						// x runs -3, -1.5, 0, 1.5 and 3.
						SetEnemyShip(new Vector3(-3 + (i * 1.5f), 5.5f, 0.0f), 2);
					}
					
					phase += 1;
				}
				break;
			
			case 20:
				if(timer <= 10.0f) {
					for(int i = 0; i < 5; i++) {
						SetEnemyShip(new Vector3(-3 + (i * 1.5f), 5.5f, 0.0f), 4);
					}
					
					phase += 1;
				}
				break;
				
			case 21:
				if(timer <= 7.0f) {
					for(int i = 0; i < 3; i++) {
						SetEnemyShip(new Vector3(Random.Range(-4, 4), 6.0f, 0.0f), 1);
					}
					
					phase += 1;
				}
				break;
			
			case 22:
				if(timer <= 5.0f) {
					for(int i = 0; i < 3; i++) {
						SetEnemyShip(new Vector3(Random.Range(-4, 4), -6.0f, 0.0f), 1);
					}
					
					phase += 1;
				}
				break;
			
			case 23:
				if(timer <= 3.0f) {
					for(int i = 0; i < 3; i++) {
						SetEnemyShip(new Vector3(Random.Range(-4, 4), -6.0f, 0.0f), 0);
					}
					
					phase += 1;
				}
				break;
			
			case 24:
				if(timer <= 1.0f) {
					for(int i = 0; i < 3; i++) {
						SetEnemyShip(new Vector3(Random.Range(-4, 4), 6.0f, 0.0f), 1);
					}
					
					phase += 1;
				}
				break;
			
			case 25:
				if(timer <= 0.0f) {
					// The boss is activated before it is placed at (0, 6). The warning plays on
					// the same frame.
					boss.SetActive(true);
					bossWarning.GetComponent<boss_warning>().PlayWarning();
					boss.transform.position = new Vector3(0.0f, 6.0f, 0.0f);
					
					// Stopping by name first means a second start never leaves two bar-setup
					// coroutines fading the same textures.
					StopCoroutine("BossHealthBarStartup");
					StartCoroutine("BossHealthBarStartup");
					
					phase += 1;
				}
				break;
				
			case 26:
				// Scroll speed is negative, so adding 0.005 each frame slows it. The easing stops
				// once the speed reaches -0.25 or above.
				if(background1.GetComponent<background_scroll>().GetSpeed() < -0.25f){
					background1.GetComponent<background_scroll>().AddSpeed(0.005f);
					background2.GetComponent<background_scroll>().AddSpeed(0.005f);
				}
				break;
			
			case 27:
				// The score text is rebuilt every frame. On the first frame it only enables the
				// fade-in, and Space is checked only on later frames, so one press can't both show
				// and skip the screen.
				scoreText.text = "Score:\n" + GameObject.FindGameObjectWithTag("Player").GetComponent<player>().GetScore().ToString() + "\n\n\nPress SPACE to\nContinue!";
				if(scoreText.GetComponent<fade_guitext_in>().enabled != true) {
					scoreText.GetComponent<fade_guitext_in>().enabled = true;
				} else {
					if(Input.GetKeyDown(KeyCode.Space) && !gameObject.GetComponent<pause_system>().GetPaused()) {
						GameObject gm = GameObject.FindGameObjectWithTag("LevelSwitcher");
						// Hands the next stage, index 6, to the object tagged LevelSwitcher.
						gm.GetComponent<level_switcher>().LoadLevel(6, 1.0f, 1.0f);
					}
				}
				break;
		}
	}
	
	/// <summary>
	/// Pulls the next ship of the given type from its pool in round-robin order. For shipOne, the
	/// counter goes 1, 2, 3, 4 and then 5, which wraps to 0. If a slot is still in play when its
	/// turn comes back, that ship is reset and moved. A type outside 0 to 6 spawns nothing.
	/// </summary>
	void SetEnemyShip(Vector3 pos, int type) {
		if(type == 0) {
			shipOneCounter += 1;
					
			if(shipOneCounter > 4) {
				shipOneCounter = 0;
			}
					
			// The ship is activated before Reset and positioned after it.
			shipOne[shipOneCounter].SetActive(true);
			shipOne[shipOneCounter].GetComponent<enemy_ship_one>().Reset();
			shipOne[shipOneCounter].transform.position = pos;
		}

		if(type == 1) {
			shipTwoCounter += 1;
					
			if(shipTwoCounter > 19) {
				shipTwoCounter = 0;
			}
					
			shipTwo[shipTwoCounter].SetActive(true);
			shipTwo[shipTwoCounter].GetComponent<enemy_ship_two>().Reset();
			shipTwo[shipTwoCounter].transform.position = pos;
		}

		if(type == 2) {
			shipThreeCounter += 1;
					
			if(shipThreeCounter > 14) {
				shipThreeCounter = 0;
			}
					
			shipThree[shipThreeCounter].SetActive(true);
			shipThree[shipThreeCounter].GetComponent<enemy_ship_three>().Reset();
			shipThree[shipThreeCounter].transform.position = pos;
		}

		if(type == 3) {
			shipFourCounter += 1;
					
			if(shipFourCounter > 4) {
				shipFourCounter = 0;
			}
					
			shipFour[shipFourCounter].SetActive(true);
			shipFour[shipFourCounter].GetComponent<enemy_ship_four>().Reset();
			shipFour[shipFourCounter].transform.position = pos;
		}
				
		if(type == 4) {
			shipFiveCounter += 1;
					
			if(shipFiveCounter > 14) {
				shipFiveCounter = 0;
			}
					
			shipFive[shipFiveCounter].SetActive(true);
			shipFive[shipFiveCounter].GetComponent<enemy_ship_five>().Reset();
			shipFive[shipFiveCounter].transform.position = pos;
			// Type 4 ships are also turned 180 degrees about z each time they are spawned.
			shipFive[shipFiveCounter].transform.localEulerAngles = new Vector3(0.0f, 0.0f, 180.0f);
		}
		
		if(type == 5) {
			shipSixCounter += 1;
					
			if(shipSixCounter > 4) {
				shipSixCounter = 0;
			}
					
			shipSix[shipSixCounter].SetActive(true);
			shipSix[shipSixCounter].GetComponent<enemy_ship_six>().Reset();
			shipSix[shipSixCounter].transform.position = pos;
		}
		
		if(type == 6) {
			shipSevenCounter += 1;
					
			if(shipSevenCounter > 9) {
				shipSevenCounter = 0;
			}
					
			shipSeven[shipSevenCounter].SetActive(true);
			shipSeven[shipSevenCounter].GetComponent<enemy_ship_seven>().Reset();
			shipSeven[shipSevenCounter].transform.position = pos;
		}
	}
	
	/// <summary>
	/// Fades the timer out, then fades in the boss bar frame and finally its fill, yielding one
	/// frame at each step.
	/// </summary>
	IEnumerator BossHealthBarStartup () {
		bool setupBar = false;
		
		while(setupBar == false) {
			// At 2 alpha per second, a fully opaque timer fades out in about half a second.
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
			
			// The fill fades in at half the frame's rate, taking about one second from zero alpha.
			while(bossHealth.color.a < 1.0f) {
				bossHealth.color += new Color(0.0f, 0.0f, 0.0f, 1.0f * Time.deltaTime);
				yield return null;
			}
			
			// Setting this flag ends the outer loop after one pass.
			setupBar = true;
			yield return null;
		}
	}
}
