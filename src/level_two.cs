/*
 * Runs a 45-second stage of timed enemy waves and then a boss, using a phase number that Update
 * advances once per condition. Start fills four inactive ship pools under EnemyHolder, and
 * SetEnemyShip recycles them round-robin whenever a wave fires. The countdown starts only after
 * Space leaves the intro phase and stops while paused. At zero the boss appears and
 * BossHealthBarStartup fades in its bar. Extra type-3 ships are sent as the boss's health falls to
 * 95 and then 90, and its death leads to a score screen whose Space press calls
 * level_switcher.LoadLevel(3, ...).
 */
using UnityEngine;
using System.Collections;

public class level_two : MonoBehaviour {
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
	
	/// <summary>
	/// Seconds left before the boss, counting down from 45 only after the intro.
	/// </summary>
	private float timer;
	
	public GameObject[] enemyShip;
	public GameObject boss;
	public GameObject bossWarning;
	
	private GameObject[] shipOne;
	private GameObject[] shipTwo;
	private GameObject[] shipThree;
	private GameObject[] shipFour;
	
	private int shipOneCounter;
	private int shipTwoCounter;
	private int shipThreeCounter;
	private int shipFourCounter;
	
	public GameObject player;

	/// <summary>
	/// -1 waits for Space, 0–7 are timed waves, 8 spawns the boss, 9–10 send reinforcements by boss
	/// health, 11 idles and 12 shows the score.
	/// </summary>
	private int phase;
	
	void Start() {
        timer = 45.0f;

		shipOne = new GameObject[5];
		shipTwo = new GameObject[20];
		shipThree = new GameObject[10];
		shipFour = new GameObject[10];
		
		shipOneCounter = 0;
		shipTwoCounter = 0;
		shipThreeCounter = 0;
		shipFourCounter = 0;
		
		// A single 20-step loop fills pools of 5, 10, 10 and 20 slots, so the a < 5 and a < 10
		// guards must track the array sizes.
		for(int a = 0; a < 20; a++) {
			if(a < 5) {
				shipOne[a] = Instantiate(enemyShip[0], new Vector3(-50.0f, -50.0f, 0.0f), Quaternion.identity) as GameObject;
				shipOne[a].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipOne[a].SetActive(false);
			}
			if(a < 10) {
				shipThree[a] = Instantiate(enemyShip[2], new Vector3(-50.0f, -50.0f, 0.0f), Quaternion.identity) as GameObject;
				shipThree[a].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipThree[a].SetActive(false);

				shipFour[a] = Instantiate(enemyShip[3], new Vector3(-50.0f, -50.0f, 0.0f), Quaternion.identity) as GameObject;
				shipFour[a].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
				shipFour[a].SetActive(false);
			}
			
			shipTwo[a] = Instantiate(enemyShip[1], new Vector3(-50.0f, -50.0f, 0.0f), Quaternion.identity) as GameObject;
			shipTwo[a].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
			shipTwo[a].SetActive(false);
		}

		phase = -1;
    }

	void Update() {
		// The countdown runs only after the intro and while unpaused, and its display is rounded
		// to whole seconds.
		if(timer >= 0.0f && phase > -1 && !gameObject.GetComponent<pause_system>().GetPaused()) {
			timer -= Time.deltaTime;

			timerText.text = Mathf.RoundToInt(timer).ToString();
		}

		// Clamped so that case 8's timer <= 0 test sees exactly 0.
		if(timer <= 0.0f) {
			timer = 0.0f;
		}

		healthOverlay.pixelInset = new Rect(-75, -5, player.GetComponent<player>().GetHealthPct() * 1.5f, 10);
        powerOverlay.pixelInset = new Rect(-75, -5, player.GetComponent<player>().GetPowerPct() * 1.5f, 10);

		// Boss bar width is health times 3.5, so 100 gives 350 pixels starting at -175.
		bossHealth.pixelInset = new Rect(-175, -10, boss.GetComponent<boss_two>().GetHealthPct() * 3.5f, 20);

		// Checked before the switch, so if the boss dies before falling to 95 or 90, the
		// reinforcement phases are skipped.
		if(phase > 8 && boss.GetComponent<boss_two>().GetHealthPct() <= 0) {
			phase = 12;
		}
		
		switch(phase) {
			case -1:
				if(Input.GetKeyDown(KeyCode.Space)) {
					if(levelDesc.GetComponent<fade_guitext_in>().enabled == false) {
						levelDesc.GetComponent<fade_guitext_in>().enabled = true;
					}
					
					// Space starts the stage with ten type-1 ships at random x in [-3, 3].
					for(int a = 0; a < 10; a ++) {
						SetEnemyShip(new Vector3(Random.Range(-3.0f, 3.0f), 5.5f, 0.0f), 1);
					}

					phase = 0;
				}
				break;
			case 0:
				if(timer <= 40.0f) {
					// x = -2 and x = 2 each get one type-2 ship and two type-1 ships, six ships in
					// all.
					for(int a = 0; a < 2; a++) {
						SetEnemyShip(new Vector3(-2.0f + a * 4.0f, 5.5f, 0.0f), 2);
						
						for(int b = 0; b < 2; b++) {
							SetEnemyShip(new Vector3(-2.0f + a * 4.0f, 5.5f, 0.0f), 1);
						}
					}
					
					phase = 1;
				}
				break;
			case 1:
				if(timer <= 35.0f) {
					SetEnemyShip(new Vector3(0.0f, 5.5f, 0.0f), 3);
					
					phase = 2;
				}
				break;
			case 2:
				if(timer <= 34.0f) {
					for(int b = 0; b < 4; b++) {
						// Four type-0 ships at the centre take slots 1 to 4 of the five-slot
						// type-0 pool.
						SetEnemyShip(new Vector3(0.0f, 5.5f, 0.0f), 0);
					}
					
					phase = 3;
				}
				break;
			case 3:
				if(timer <= 30.0f) {
					for(int c = 0; c < 5; c++) {
						SetEnemyShip(new Vector3(0.0f, 5.5f, 0.0f), 1);
					}

					phase = 4;
				}
				break;
			case 4:
				if(timer <= 25.0f) {
					// Type-2 ships appear at x = -3, -1, 1 and 3.
					for(int d = 0; d < 4; d++) {
						SetEnemyShip(new Vector3(-3.0f + d * 2, 5.5f, 0.0f), 2);
					}
					
					phase = 5;
				}
				break;
			case 5:
				if(timer <= 20.0f) {
					SetEnemyShip(new Vector3(-3.0f, 5.5f, 0.0f), 3);
					SetEnemyShip(new Vector3(-2.0f, 5.5f, 0.0f), 3);

					SetEnemyShip(new Vector3(2.0f, 5.5f, 0.0f), 3);
					SetEnemyShip(new Vector3(3.0f, 5.5f, 0.0f), 3);

					phase = 6;
				}
				break;
			case 6:
				if(timer <= 15.0f) {
					for(int b = 0; b < 5; b ++) {
						SetEnemyShip(new Vector3(0.0f, 5.5f, 0.0f), 1);
					}
					
					phase = 7;
				}
				break;
			case 7:
				if(timer <= 5.0f) {
					for(int c = 0; c < 5; c ++) {
						SetEnemyShip(new Vector3(0.0f, 5.5f, 0.0f), 1);
					}
					
					phase = 8;
				}
				break;
			case 8:
				if(timer <= 0.0f) {
					boss.SetActive(true);
					bossWarning.GetComponent<boss_warning>().PlayWarning();
					boss.transform.position = new Vector3(0.0f, 6.0f, 0.0f);
					
					StopCoroutine("BossHealthBarStartup");
					StartCoroutine("BossHealthBarStartup");

					phase = 9;
				}
				break;
			case 9:
				// Reinforcements key off boss health instead of the timer: two type-3 ships appear
				// at ±2.5 once health falls to 95.
				if(boss.GetComponent<boss_two>().GetHealthPct() <= 95.0f) {
					SetEnemyShip(new Vector3(-2.5f, 5.5f, 0.0f), 3);
					SetEnemyShip(new Vector3(2.5f, 5.5f, 0.0f), 3);
				
					phase = 10;
				}
				break;
			case 10:
				if(boss.GetComponent<boss_two>().GetHealthPct() <= 90.0f) {
					for(int a = 0; a < 2; a++) {
						// Type-3 ships appear at -1.5 and 1.5 once health is at or below 90.
						SetEnemyShip(new Vector3(-1.5f + a * 3.0f, 5.5f, 0.0f), 3);
					}
					
					phase = 11;
				}
				break;
			case 11:
				break;
			case 12:
				// Space is read only after the fade was enabled on an earlier frame, and only when
				// unpaused.
				scoreText.text = "Score:\n" + GameObject.FindGameObjectWithTag("Player").GetComponent<player>().GetScore().ToString() + "\n\n\nPress SPACE to\nContinue!";
				
				if(scoreText.GetComponent<fade_guitext_in>().enabled == false) {
					scoreText.GetComponent<fade_guitext_in>().enabled = true;
				}
				else if(Input.GetKeyDown(KeyCode.Space) && !gameObject.GetComponent<pause_system>().GetPaused()) {
					GameObject levelHandler = GameObject.FindGameObjectWithTag("LevelSwitcher");
					levelHandler.GetComponent<level_switcher>().LoadLevel(3, 1.0f, 1.0f);
				}
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Advances the type's counter, wraps it past the last slot, then activates, resets and moves
	/// that ship. For example, the 10-slot type-3 pool hands out 1 to 9, then 0. Any other type
	/// spawns nothing.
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
			
			if(shipThreeCounter > 10 - 1) {
				shipThreeCounter = 0;
			}
			
			shipThree[shipThreeCounter].SetActive(true);
			shipThree[shipThreeCounter].GetComponent<enemy_ship_three>().Reset();
			
			shipThree[shipThreeCounter].transform.position = pos;
		}
		if(type == 3) {
			shipFourCounter ++;
			
			if(shipFourCounter > 10 - 1) {
				shipFourCounter = 0;
			}
			
			shipFour[shipFourCounter].SetActive(true);
			shipFour[shipFourCounter].GetComponent<enemy_ship_four>().Reset();
			
			shipFour[shipFourCounter].transform.position = pos;
		}
	}
	
	/// <summary>
	/// Fades the timer text out at 2 alpha per second, the boss frame in at 2 and the fill in at 1.
	/// The outer loop body runs once.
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
