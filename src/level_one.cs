/*
 * Runs the first stage as a frame-driven state machine: a phase number moves on when the countdown
 * timer or the boss's health crosses fixed thresholds. Each step wakes enemies from pools built
 * once in Start. The timer runs only after Space moves phase off -1, and only while the
 * pause_system on the same object reports not paused. At zero the boss appears and a coroutine
 * swaps the timer text for a boss health bar. When the boss's health reaches zero the score screen
 * shows, and Space then asks the LevelSwitcher object to load scene 2.
 */
using System.Collections;
using UnityEngine;

public class level_one : MonoBehaviour {
	public GUIText timerText;
	public GUIText levelDesc;
	public GUIText scoreText;
	public GUIText controlsText;
	public GUITexture healthBackground, healthOverlay;
	public GUITexture powerBackground, powerOverlay;
	public GUITexture bossHealth, bossHealthBackground, bossHealthOverlay;
	
	/// <summary>
	/// Seconds left before the boss arrives; counts down from 60 and is held at 0 once it gets
	/// there.
	/// </summary>
	float timer;
	
	public GameObject[] enemyShip;
	public GameObject boss, bossWarning;
	
	/// <summary>
	/// Pools of pre-made enemies, one per type, so nothing is instantiated during play;
	/// SetEnemyShip walks each pool with its counter.
	/// </summary>
	GameObject[] shipOne, shipTwo, shipThree;
	int shipOneCounter, shipTwoCounter, shipThreeCounter;
	public GameObject player;
	
	/// <summary>
	/// -1 waits for Space, 0 to 8 are timed waves, 9 to 11 are boss fight stages and 12 is the
	/// score screen.
	/// </summary>
	int phase;
	
	void Start() {
		timer = 60f;
		
		shipOne = new GameObject[5];
		shipTwo = new GameObject[10];
		shipThree = new GameObject[5];
		
		shipOneCounter = 0;
		shipTwoCounter = 0;
		shipThreeCounter = 0;
		
		// One loop of 10 fills all three pools, with the first 5 passes also filling the two
		// 5-slot pools. Each ship is parked off-screen at (-50, -50), parented under EnemyHolder
		// and deactivated until it is spawned.
		for(int i=0; i<10; i++) {
			if(i < 5) {
				shipOne[i] = Instantiate(enemyShip[0], new Vector3(-50f, -50f, 0f), Quaternion.identity) as GameObject;
				shipOne[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipOne[i].SetActive(false);
				
				shipThree[i] = Instantiate(enemyShip[2], new Vector3(-50f, -50f, 0f), Quaternion.identity) as GameObject;
				shipThree[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipThree[i].SetActive(false);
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
		
		//Update health, power and boss health
		healthOverlay.pixelInset = new Rect(-75f, -5f, player.GetComponent<player> ().GetHealthPct() * 1.5f, 10f);
		powerOverlay.pixelInset = new Rect(-75f, -5f, player.GetComponent<player> ().GetPowerPct() * 1.5f, 10f);
		bossHealth.pixelInset = new Rect(-175f, -10f, boss.GetComponent<boss_one> ().GetHealthPct() * 3.5f, 20f);
			
		//Phase activation
		if(phase > 8 && boss.GetComponent<boss_one>().GetHealthPct() <= 0f) {
			phase = 12;
		}
		
		switch(phase) {
			case -1:
				if(Input.GetKeyDown (KeyCode.Space)) {
					if(!levelDesc.GetComponent<fade_guitext_in>().enabled) {
						levelDesc.GetComponent<fade_guitext_in>().enabled = true;
					}
					if(!controlsText.GetComponent<fade_guitext_in>().enabled) {
						controlsText.GetComponent<fade_guitext_in>().enabled = true;
					}
					phase = 0;
				}
				break;
			case 0:
				// The timer starts at 60, so this fires on the first frame after Space: one type-0
				// ship at the centre and two type-1 ships at x = -3 and 3.
				if(timer <= 60f) {
					SetEnemyShip(new Vector3(0f, 5.5f, 0f), 0);
					SetEnemyShip(new Vector3(-3f, 5.5f, 0f), 1);
					SetEnemyShip(new Vector3(3f, 5.5f, 0f), 1);
					phase = 1;
				}
				break;
			case 1:
				if(timer <= 50f) {
					for(int i=0; i<2; i++) {
						SetEnemyShip(new Vector3(0f, 5.5f, 0f), 0);
					}
					phase = 2;
				}
				break;
			case 2:
				if(timer <= 45f) {
					SetEnemyShip(new Vector3(0f, 5.5f, 0f), 2);
					phase = 3;
				}
				break;
			case 3:
				if(timer <= 40f) {
					for(int i=0; i<2; i++) {
						// Places the pair at x = -2 and x = 2.
						SetEnemyShip(new Vector3(-2f+i*4, 5.5f, 0f), 2);
					}
					phase = 4;
				}
				break;
			case 4:
				if(timer <= 35f) {
					for(int i=0; i<4; i++) {
						SetEnemyShip(new Vector3(0f, 5.5f, 0f), 1);
					}
					
					for(int i=0; i<3; i++) {
						SetEnemyShip(new Vector3(0f, 5.5f, 0f), 0);
					}
					phase = 5;
				}
				break;
			case 5:
				if(timer <= 25f) {
					for(int i=0; i<2; i++) {
						SetEnemyShip(new Vector3(0f, 5.5f, 0f), 0);
					}
					SetEnemyShip(new Vector3(0f, 5.5f, 0f), 2);
					phase = 6;
				}
				break;
			case 6:
				if(timer <= 15f) {
					for(int i=0; i<2; i++) {
						SetEnemyShip(new Vector3(0f, 5.5f, 0f), 1);
					}
					SetEnemyShip(new Vector3(0f, 5.5f, 0f), 0);
					phase = 7;
				}
				break;
			case 7:
				if(timer <= 5f) {
					for(int i=0; i<3; i++) {
						SetEnemyShip(new Vector3(0f, 5.5f, 0f), 0);
					}
					phase = 8;
				}
				break;
			case 8:
				if(timer <= 0f) {
					//BOSS
					boss.SetActive(true);
					bossWarning.GetComponent<boss_warning>().PlayWarning();
					boss.transform.position = new Vector3(0f, 6f, 0f);
					// Stopping by name first keeps a second copy of the fade from running
					// alongside one already started.
					StopCoroutine("BossHealthBarStartup");
					StartCoroutine("BossHealthBarStartup");
					phase = 9;
				}
				break;
			case 9:
				// diff comes from the LevelSwitcher's game_difficulty. This stage spawns
				// 2*(diff+1) escorts and the 40 percent stage spawns 6-2*diff, so the two total 8
				// for diff 0 to 3 (diff 0 gives 2 and 6, diff 2 gives 6 and 2). Each escort
				// appears within 2 units of the boss on each axis.
				if(boss.GetComponent<boss_one>().GetHealthPct() <= 80f) {
					int diff = GameObject.FindGameObjectWithTag("LevelSwitcher").GetComponent<game_difficulty>().GetDifficulty();
					for(int i=0; i<2*(diff+1); i++) {
						SetEnemyShip(boss.transform.position+new Vector3(Random.Range(-2f, 2f), Random.Range(-2f, 2f), 0f), 1);
					}
					phase = 10;
				}
				break;
			case 10:
				if(boss.GetComponent<boss_one>().GetHealthPct() <= 40f) {
					int diff = GameObject.FindGameObjectWithTag("LevelSwitcher").GetComponent<game_difficulty>().GetDifficulty();
					for(int i=0; i<6-(diff*2); i++) {
						SetEnemyShip(boss.transform.position+new Vector3(Random.Range(-2f, 2f), Random.Range(-2f, 2f), 0f), 1);
					}
					phase = 11;
				}
				break;
			// Nothing is left to trigger here; the boss-death check above ends this stage.
			case 11:
				break;
			case 12:
				//END LEVEL
				scoreText.text = "Score:\n" + GameObject.FindGameObjectWithTag("Player").GetComponent<player> ().GetScore().ToString() + "\n\n\nPress SPACE to\nContinue!";
				if(!scoreText.GetComponent<fade_guitext_in>().enabled) {
					scoreText.GetComponent<fade_guitext_in>().enabled = true;
				} else {
					if(Input.GetKeyDown (KeyCode.Space) && !gameObject.GetComponent<pause_system> ().GetPaused ()) {
						GameObject levelSwitcher = GameObject.FindGameObjectWithTag("LevelSwitcher");
						levelSwitcher.GetComponent<level_switcher>().LoadLevel(2, 1f, 1f);
					}
				}
				break;
		}
	}
	
	/// <summary>
	/// Wakes the next pooled ship of the given type, resets it and moves it to pos. The counter is
	/// incremented before use, so a 5-slot pool hands out slots 1, 2, 3, 4, 0, 1 and so on, reusing
	/// whichever ship holds that slot. Any type other than 0, 1 or 2 does nothing.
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
			if(shipTwoCounter > 9) {
				shipTwoCounter = 0;
			}
	
			shipTwo[shipTwoCounter].SetActive(true);
			shipTwo[shipTwoCounter].GetComponent<enemy_ship_two>().Reset();
			shipTwo[shipTwoCounter].transform.position = pos;
		}
		
		if(type == 2) {
			shipThreeCounter++;
			if(shipThreeCounter > 4) {
				shipThreeCounter = 0;
			}
			
			shipThree[shipThreeCounter].SetActive(true);
			shipThree[shipThreeCounter].GetComponent<enemy_ship_three>().Reset();
			shipThree[shipThreeCounter].transform.position = pos;
		}
	}
	
	/// <summary>
	/// Fades the timer text out at 2 alpha per second, about half a second from full, and then
	/// disables it. It then fades in the bar background and overlay at the same rate and the fill
	/// at 1 per second. The outer loop ends after one pass.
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
