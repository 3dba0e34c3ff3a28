/*
 * Runs a 45-second stage: it pools enemy ships, releases scripted waves at timer marks, spawns a
 * boss and then shows the score before loading the next stage. Start fills six pools of parked,
 * inactive ships. Update moves a phase counter forward as the countdown passes each threshold and
 * calls SetEnemyShip to recycle ships round-robin. A coroutine swaps the timer display for the
 * boss health bar, and the boss's health reaching zero moves the stage to the score screen.
 */
using UnityEngine;
using System.Collections;

public class level_four : MonoBehaviour {
	public GUIText timerText, levelDesc, scoreText;
	public GUITexture healthBackground, healthOverlay, powerBackground, powerOverlay;
	public GUITexture bossHealth, bossHealthBackground, bossHealthOverlay;
	public GUITexture background1, background2;
	
	/// <summary>
	/// Countdown in seconds, starting at 45. It stays frozen until Space moves phase off -1.
	/// </summary>
	private float timer;
	
	public GameObject[] enemyShip;
	public GameObject boss, bossWarning;
	/// <summary>
	/// Pool sizes are 5, 20, 5, 5, 10 and 5. Each counter marks the slot used last and is raised
	/// before reuse.
	/// </summary>
	private GameObject[] shipOne, shipTwo, shipThree, shipFour, shipFive, shipSix;
	private int shipOneCounter, shipTwoCounter, shipThreeCounter, shipFourCounter, shipFiveCounter, shipSixCounter;

	public GameObject player;
	
	/// <summary>
	/// -1 waits for Space, 0 to 12 release waves, 13 spawns the boss, 14 is the fight and 15 is the
	/// score screen.
	/// </summary>
	private int phase;
	
	void Start () {
		timer = 45.0f;
		
		shipOne = new GameObject[5];
		shipTwo = new GameObject[20];
		shipThree = new GameObject[5];
		shipFour = new GameObject[5];
		shipFive = new GameObject[10];
		shipSix = new GameObject[5];
		
		shipOneCounter = 0;
		shipTwoCounter = 0;
		shipThreeCounter = 0;
		shipFourCounter = 0;
		shipFiveCounter = 0;
		shipSixCounter = 0;
		
		// The loop runs 20 times to cover the largest pool, and the bounds checks stop the smaller
		// pools at their sizes. Ships are parked at (-50, -50) and kept inactive.
		for(int i = 0; i < 20; i++) {
			if(i < 5) {
				shipOne[i] = Instantiate(enemyShip[0], new Vector3(-50.0f, -50.0f, 0.0f), Quaternion.identity) as GameObject;
				shipOne[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipOne[i].SetActive(false);

				shipThree[i] = Instantiate(enemyShip[2], new Vector3(-50.0f, -50.0f, 0.0f), Quaternion.identity) as GameObject;
				shipThree[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipThree[i].SetActive(false);

				shipFour[i] = Instantiate(enemyShip[3], new Vector3(-50.0f, -50.0f, 0.0f), Quaternion.identity) as GameObject;
				shipFour[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipFour[i].SetActive(false);

				shipSix[i] = Instantiate(enemyShip[5], new Vector3(-50.0f, -50.0f, 0.0f), Quaternion.identity) as GameObject;
				shipSix[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipSix[i].SetActive(false);
			}
			if(i < 10) {
				shipFive[i] = Instantiate(enemyShip[4], new Vector3(-50.0f, -50.0f, 0.0f), Quaternion.identity) as GameObject;
				shipFive[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipFive[i].SetActive(false);
			}
			shipTwo[i] = Instantiate(enemyShip[1], new Vector3(-50.0f, -50.0f, 0.0f), Quaternion.identity) as GameObject;
			shipTwo[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
			shipTwo[i].SetActive(false);
		}
		
		phase = -1;
	}

	void Update () {
		// Ticks only after the start press and while the pause system reports not paused.
		if(timer >= 0 && phase > -1 && !gameObject.GetComponent<pause_system>().GetPaused()) {
			timer -= Time.deltaTime;
			timerText.text = Mathf.RoundToInt(timer).ToString();
		}

		if(timer <= 0.0f) {
			timer = 0.0f;
		}
		
		// Health and power widths are the percentage times 1.5 from -75, so 100 fills 150 pixels.
		healthOverlay.pixelInset = new Rect(-75.0f, -5.0f, player.GetComponent<player>().GetHealthPct() * 1.5f, 10.0f);
		powerOverlay.pixelInset = new Rect(-75.0f, -5.0f, player.GetComponent<player>().GetPowerPct() * 1.5f, 10.0f);
		
		// Sized only after the boss is spawned in phase 13. A value of 100 gives 350 pixels from
		// -175.
		if(phase > 13) {
			bossHealth.pixelInset = new Rect(-175.0f, -10.0f, boss.GetComponent<boss_four>().GetHealthPct() * 3.5f, 20.0f);
		}
		
		// Zero boss health jumps to the score screen. This is re-checked every frame after phase
		// 13.
		if(phase > 13 && boss.GetComponent<boss_four>().GetHealthPct() <= 0.0f) {
			phase = 15;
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
				// True on the first frame after Space, since the timer starts at 45.
				if(timer <= 45.0f) {
					for(int i = 0; i < 2; i++) {
						// With i at 0 and 1, x is -3 and 3.
						SetEnemyShip(new Vector3(-3 + (i * 6), 5.5f, 0.0f), 3);
					}
					
					phase += 1;
				}
				break;
			
			case 1:
				if(timer <= 43.0f) {
					for(int i = 0; i < 5; i++) {
						SetEnemyShip(new Vector3(Random.Range(-4, 4), 5.5f, 0.0f), 1);
					}
					
					phase += 1;
				}
				break;
			
			case 2:
				if(timer <= 40.0f) {
					for(int i = 0; i < 2; i++) {
						SetEnemyShip(new Vector3(-2 + (i * 4), 5.5f, 0.0f), 3);
					}
					
					phase += 1;
				}
				break;
			
			case 3:
				if(timer <= 39.0f) {
					for(int i = 0; i < 4; i++) {
						// Random.Range(-3, 3) on integers gives -3 to 2, and y = -7 brings the
						// ships in from below.
						SetEnemyShip(new Vector3(Random.Range(-3, 3), -7.0f, 0.0f), 0);
					}
					
					phase += 1;
				}
				break;
				
			case 4:
				if(timer <= 35.0f) {
					SetEnemyShip(new Vector3(0.0f, 5.5f, 0.0f), 5);
				
					phase += 1;
				}
				break;
			
			case 5:
				if(timer <= 30.0f) {
					for(int i = 0; i < 3; i++) {
						// All three ships spawn at the same point, (-4, 5.5).
						SetEnemyShip(new Vector3(-4, 5.5f, 0.0f), 2);
					}
					
					phase += 1;
				}
				break;
			
			case 6:
				if(timer <= 25.0f) {
					for(int i = 0; i < 2; i++) {
						SetEnemyShip(new Vector3(4, 5.5f, 0.0f), 1);
					}
					
					phase += 1;
				}
				break;
			
			case 7:
				if(timer <= 20.0f) {
					for(int i = 0; i < 3; i++) {
						SetEnemyShip(new Vector3(0, 5.5f, 0.0f), 1);
					}
					
					phase += 1;
				}
				break;
			
			case 8:
				if(timer <= 15.0f) {
					for(int i = 0; i < 5; i++) {
						SetEnemyShip(new Vector3(0, 5.5f, 0.0f), 0);
					}
					
					phase += 1;
				}
				break;
			
			case 9:
				if(timer <= 12.0f) {
					for(int i = 0; i < 5; i++) {
						SetEnemyShip(new Vector3(0, 5.5f, 0.0f), 1);
					}
					
					phase += 1;
				}
				break;
			
			case 10:
				if(timer <= 10.0f) {
					for(int i = 0; i < 3; i++) {
						// x is -4, 0 and 4.
						SetEnemyShip(new Vector3(-4 + (i * 4), 5.5f, 0.0f), 1);
					}
					
					phase += 1;
				}
				break;
			
			case 11:
				if(timer <= 6.0f) {
					for(int i = 0; i < 3; i++) {
						SetEnemyShip(new Vector3(Random.Range(-3, 3), 5.5f, 0.0f), 2);
					}
					
					phase += 1;
				}
				break;
			
			case 12:
				if(timer <= 2.0f) {
					for(int i = 0; i < 10; i++) {
						SetEnemyShip(new Vector3(Random.Range(-4, 4), 5.5f, 0.0f), 1);
					}
					
					phase += 1;
				}
				break;
			
			case 13:
				// The boss is activated before it is placed at (0, 6), and the bar coroutine is
				// stopped by name before restarting so only one copy runs.
				if(timer <= 0.0f) {
					boss.SetActive(true);
					bossWarning.GetComponent<boss_warning>().PlayWarning();
					boss.transform.position = new Vector3(0.0f, 6.0f, 0.0f);
					
					StopCoroutine("BossHealthBarStartup");
					StartCoroutine("BossHealthBarStartup");
					
					phase += 1;
				}
				break;
			
			case 14:
				// Nothing happens in the boss fight until the health check above moves phase to
				// 15.
				break;
			
			case 15:
				// The first frame only enables the fade-in. Space is checked on later frames and
				// loads stage 5 through the object tagged LevelSwitcher.
				scoreText.text = "Score:\n" + GameObject.FindGameObjectWithTag("Player").GetComponent<player>().GetScore().ToString() + "\n\n\nPress SPACE to\nContinue!";
				if(scoreText.GetComponent<fade_guitext_in>().enabled != true) {
					scoreText.GetComponent<fade_guitext_in>().enabled = true;
				} else {
					if(Input.GetKeyDown(KeyCode.Space) && !gameObject.GetComponent<pause_system>().GetPaused()) {
						GameObject gm = GameObject.FindGameObjectWithTag("LevelSwitcher");
						gm.GetComponent<level_switcher>().LoadLevel(5, 1.0f, 1.0f);
					}
				}
				break;
		}
	}
	
	/// <summary>
	/// Recycles the next pooled ship of a type. The counter is raised and then wrapped to 0 past
	/// its limit, so a 5-slot pool hands out 1, 2, 3, 4 and then 0.
	/// </summary>
	void SetEnemyShip(Vector3 pos, int type) {
		if(type == 0) {
			shipOneCounter += 1;
					
			if(shipOneCounter > 4) {
				shipOneCounter = 0;
			}
					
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
					
			if(shipThreeCounter > 4) {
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
					
			if(shipFiveCounter > 9) {
				shipFiveCounter = 0;
			}
					
			shipFive[shipFiveCounter].SetActive(true);
			shipFive[shipFiveCounter].GetComponent<enemy_ship_five>().Reset();
			shipFive[shipFiveCounter].transform.position = pos;
			// Type 4 ships are rotated 180 degrees about z each time they are spawned.
			shipFive[shipFiveCounter].transform.localEulerAngles = new Vector3(0.0f, 0.0f, 180.0f);
		}
		
		if(type == 5) {
			shipSixCounter += 1;
					
			if(shipSixCounter > 5) {
				shipSixCounter = 0;
			}
					
			shipSix[shipSixCounter].SetActive(true);
			shipSix[shipSixCounter].GetComponent<enemy_ship_six>().Reset();
			shipSix[shipSixCounter].transform.position = pos;
		}
	}
	
	/// <summary>
	/// Fades the timer out at 2 alpha per second, then fades the bar frame in at the same rate and
	/// the fill at 1 per second, one frame per step. The outer loop runs once.
	/// </summary>
	IEnumerator BossHealthBarStartup () {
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
