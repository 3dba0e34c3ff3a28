/*
 * Runs a timed level: Start builds eight pools of 25 inactive enemy instances under the object
 * tagged "EnemyHolder". Once Space is pressed, Update counts a 300-second timer down and advances
 * a phase counter that releases a scripted wave each time the timer crosses a 5-second mark. Each
 * wave calls SetEnemyShip, which reuses the next pooled instance of one type in turn, resets it
 * and moves it into place. At zero the boss is activated and BossHealthBarStartup swaps the timer
 * text for a boss health bar. When the boss's health reaches zero, the phase jumps to a score
 * screen whose Space press loads another level through the object tagged "LevelSwitcher".
 */
using UnityEngine;
using System.Collections;

public class level_extra : MonoBehaviour {
	public GUIText		timerText;
	public GUIText		levelDesc;
	public GUIText		scoreText;
	
	public GUITexture	healthBackground;
	public GUITexture	healthOverlay;
	public GUITexture	powerBackground;
	public GUITexture	powerOverlay;
	/// <summary>
	/// Filled part of the boss bar; Update sets its width only once phase passes 59, and
	/// BossHealthBarStartup enables and fades it in last.
	/// </summary>
	public GUITexture	bossHealth;
	/// <summary>
	/// Frame and overlay of the boss bar, enabled and faded in by BossHealthBarStartup before the
	/// filled part.
	/// </summary>
	public GUITexture	bossHealthBackground;
	public GUITexture	bossHealthOverlay;
	
	/// <summary>
	/// Both backgrounds are read and changed only by SwitchBackground, which needs a
	/// background_scroll component on each.
	/// </summary>
	public GUITexture	background1;
	public GUITexture	background2;
	
	//timer control
	private float		timer;
	
	//prefabs
	public GameObject[] enemyShip;
	/// <summary>
	/// Scene object rather than a spawned copy: case 60 activates and places it, and Update reads
	/// its boss_seven health every frame once phase passes 59.
	/// </summary>
	public GameObject	boss;
	public GameObject	bossWarning;
	
	//objects
	private GameObject[] shipOne;
	/// <summary>
	/// Each pool holds 25 instances of one enemyShip prefab: shipOne uses prefab index 0 through
	/// shipEight using index 7, matching SetEnemyShip's type values 0 to 7.
	/// </summary>
	private GameObject[] shipTwo;
	private GameObject[] shipThree;
	private GameObject[] shipFour;
	private GameObject[] shipFive;
	private GameObject[] shipSix;
	private GameObject[] shipSeven;
	private GameObject[] shipEight;
	
	//control variables
	private int shipOneCounter;
	/// <summary>
	/// Each counter is the slot last used in its pool; SetEnemyShip increments before use, so
	/// starting from 0 the first spawn of a type uses slot 1 and slot 0 is reached only after
	/// wrapping.
	/// </summary>
	private int shipTwoCounter;
	private int shipThreeCounter;
	private int shipFourCounter;
	private int shipFiveCounter;
	private int shipSixCounter;
	private int shipSevenCounter;
	private int shipEightCounter;
	
	//player object
	public GameObject	player;
	
	//phase control
	private int phase;

	/// <summary>
	/// Start needs enemyShip to hold at least eight prefabs and the scene to contain an object
	/// tagged EnemyHolder, since every loop pass indexes up to 7 and parents under that object.
	/// </summary>
	void Start () {
		//setup timer to 5 mins
		timer = 300;
		
		//setup arrays
		shipOne = new GameObject[25];
		shipTwo = new GameObject[25];
		shipThree = new GameObject[25];
		shipFour = new GameObject[25];
		shipFive = new GameObject[25];
		shipSix = new GameObject[25];
		shipSeven = new GameObject[25];
		shipEight = new GameObject[25];
		
		//setup counters
		shipOneCounter = 0;
		shipTwoCounter = 0;
		shipThreeCounter = 0;
		shipFourCounter = 0;
		shipFiveCounter = 0;
		shipSixCounter = 0;
		shipSevenCounter = 0;
		shipEightCounter = 0;
		
		//instantiate arrays off screen!
		for (int i = 0; i< 25; i++)
		{
			// All 200 instances (8 types × 25) are created here far off screen and disabled, so
			// waves only reactivate and move existing objects.
			shipOne[i] = Instantiate(enemyShip[0], new Vector3(-50,-50, 0), Quaternion.identity) as GameObject;
			shipOne[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
			shipOne[i].SetActive(false);
			
			shipTwo[i] = Instantiate(enemyShip[1], new Vector3(-50,-50, 0), Quaternion.identity) as GameObject;
			shipTwo[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
			shipTwo[i].SetActive(false);
			
			shipThree[i] = Instantiate(enemyShip[2], new Vector3(-50,-50, 0), Quaternion.identity) as GameObject;
			shipThree[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
			shipThree[i].SetActive(false);
			
			shipFour[i] = Instantiate(enemyShip[3], new Vector3(-50,-50, 0), Quaternion.identity) as GameObject;
			shipFour[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
			shipFour[i].SetActive(false);
			
			shipFive[i] = Instantiate(enemyShip[4], new Vector3(-50,-50, 0), Quaternion.identity) as GameObject;
			shipFive[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
			shipFive[i].SetActive(false);
			
			shipSix[i] = Instantiate(enemyShip[5], new Vector3(-50,-50, 0), Quaternion.identity) as GameObject;
			shipSix[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
			shipSix[i].SetActive(false);
			
			shipSeven[i] = Instantiate(enemyShip[6], new Vector3(-50,-50, 0), Quaternion.identity) as GameObject;
			shipSeven[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
			shipSeven[i].SetActive(false);
			
			shipEight[i] = Instantiate(enemyShip[7], new Vector3(-50,-50, 0), Quaternion.identity) as GameObject;
			shipEight[i].transform.parent = GameObject.FindGameObjectWithTag("EnemyHolder").transform;
			shipEight[i].SetActive(false);
		}
		
		//setup phase tester		
		phase = -1;
	}
	
	// Update is called once per frame
	void Update () {
		// The countdown runs only after Space has moved phase from -1 to 0 and while pause_system,
		// which must be on this same object, reports not paused.
		if(timer >= 0 && phase > -1 && !gameObject.GetComponent<pause_system>().GetPaused())
		{
			timer -= Time.deltaTime;
			// The display is rounded, so a timer of 297.6 shows "298".
			timerText.text = Mathf.RoundToInt(timer).ToString();
		}
		
		// The last decrement can take the timer below zero, so it is held at 0; the timer >= 0
		// test above then lets the count keep running at 0 without going further negative.
		if(timer <=0)
		{
			timer = 0;
		}
		
		//update health and power bars
		healthOverlay.pixelInset = new Rect(-75, -5, player.GetComponent<player>().GetHealthPct()*1.5f, 10);
		
		// With the inset starting at x = -75 the bar grows rightward from the left edge, 1.5
		// pixels per unit; a value of 100 fills 150 pixels and 40 fills 60.
		powerOverlay.pixelInset = new Rect(-75, -5, player.GetComponent<player>().GetPowerPct()*1.5f, 10);
		
		// The boss bar is 3.5 pixels per unit starting at x = -175, so 100 spans 350 pixels; a
		// value of 50 gives 175.
		if(phase > 59)
		{
			bossHealth.pixelInset = new Rect(-175, -10, boss.GetComponent<boss_seven>().GetHealthPct()*3.5f, 20);	
		}
		
		
		//if the boss is dead go to final phase
		if(phase > 59 && boss.GetComponent<boss_seven>().GetHealthPct() <= 0)
		{
			// Phase 62 is itself above 59, so this check repeats every frame afterwards and keeps
			// the level on the score screen.
			phase = 62;	
		}
		
		// Every wave case waits for its threshold, spawns, then increments phase so it fires once;
		// thresholds follow 300 - 5 × phase, from 300 at phase 0 down to 5 at phase 59 and 0 at
		// phase 60.
		switch(phase)
		{
			case -1:
				//press Space Bar to start game
				if(Input.GetKeyDown(KeyCode.Space))
				{
					// The level description fade is switched on only if it is not already running,
					// then the schedule starts at phase 0.
					if(!levelDesc.GetComponent<fade_guitext_in>().enabled)
					{
						levelDesc.GetComponent<fade_guitext_in>().enabled = true;
					}
					phase = 0;
				}
			break;
			
			//enemy wave 1
			case 0:
				// The timer starts at 300, so this first wave fires on the first frame after
				// Space.
				if(timer <= 300)
				{
					for (int i = 0; i < 5; i++) 
					{
						// Five spawns at one point take five consecutive slots of the type 1 pool.
						SetEnemyShip(new Vector2(0,5), 1);
					}
					phase++;
				}
				break;
			
			//enemy wave 2
			case 1:
				if(timer <= 295)
				{
					for (int i = 0; i < 10; i++) 
					{
						SetEnemyShip(new Vector2(-4,5), 1);
					}
					phase++;
				}
				break;
			
			//enemy wave 3
			case 2:
				if(timer <= 290)
				{
					for (int i = 0; i < 10; i++) 
					{
						SetEnemyShip(new Vector2(4,5), 1);
					}
					phase++;
				}
				break;
			
			//enemy wave 4
			case 3:
				if(timer <= 285)
				{
					for (int i = 0; i < 10; i++) 
					{
						SetEnemyShip(new Vector2(4,5), 1);
					}
					for (int i = 0; i < 10; i++) 
					{
						SetEnemyShip(new Vector2(-4,5), 1);
					}
					phase++;
				}
				break;
			
			//enemy wave 5
			case 4:
				if(timer <= 280)
				{
					// Disables every currently active object tagged Enemy before this wave;
					// disabled instances stay in their pools and are picked again later.
					GameObject[] go = GameObject.FindGameObjectsWithTag("Enemy");
					for(int i =0; i < go.Length; i++)
					{
						go[i].SetActive(false);	
					}
					
					for (int i = 0; i < 3; i++) 
					{
						// Spawns at x = -3.5, 0 and 3.5, y = 6.5; type 4 spawns are also turned
						// 180 degrees by SetEnemyShip.
						SetEnemyShip(new Vector2(-3.5f+(i*3.5f),6.5f), 4);
					}
					phase++;
				}
				break;
				
			//enemy wave 6
			case 5:
				if(timer <= 275)
				{
					for (int i = 0; i < 3; i++) 
					{
						SetEnemyShip(new Vector2(-2.5f+(i*2.5f),5.5f), 4);
					}
					phase++;
				}
				break;
			
			//enemy wave 7
			case 6:
				if(timer <= 270)
				{
					for (int i = 0; i < 2; i++) 
					{
						// Places the two ships at x = -1.5 and 1.5.
						SetEnemyShip(new Vector2(-1.5f+(i*3),4.5f), 4);
					}
					phase++;
				}
				break;
				
			//enemy wave 8
			case 7:
				if(timer <= 265)
				{
					for (int i = 0; i < 2; i++) 
					{
						// Places the two ships at x = -3.5 and 3.5.
						SetEnemyShip(new Vector2(-3.5f+(i*7),6.5f), 6);
					}
					phase++;
				}
				break;
				
			//enemy wave 1
			case 8:
				if(timer <= 260)
				{
					SetEnemyShip(new Vector2(Random.Range(-3f,3f),5.5f), 3);
					phase++;
				}
				break;
			
			//enemy wave 2
			case 9:
				if(timer <= 255)
				{
					
					for (int i = 0; i < 3; i++) 
					{
						// Passes a Vector3 with z 0; the Vector2 arguments elsewhere convert to
						// Vector3 with z 0 as well.
						SetEnemyShip(new Vector3(Random.Range(-3f,3f),Random.Range(4.5f,5.5f),0), 3);
					}
					phase++;
				}
				break;
			
			//enemy wave 3
			case 10:
				if(timer <= 250)
				{
					SetEnemyShip(new Vector2(Random.Range(-3f,3f),5.5f), 3);
					phase++;
				}
				break;
			
			//blank
			case 11:
				// Phases with no spawn only hold the schedule for five seconds.
				if(timer <= 245)
				{
					phase++;
				}
				break;
			
			//enemy wave 4
			case 12:
				if(timer <= 240)
				{
					// Three different ships share one point: one type 3 and two type 1, each from
					// its own pool.
					SetEnemyShip(new Vector2(0,5.5f), 3);
					SetEnemyShip(new Vector2(0,5.5f), 1);
					SetEnemyShip(new Vector2(0,5.5f), 1);
					phase++;
				}
				break;
			
			//blank
			case 13:
				if(timer <= 235)
				{
					phase++;
				}
				break;
			
			//enemy wave 5
			case 14:
				if(timer <= 230)
				{
					for (int i = 0; i < 5; i++) 
					{
						SetEnemyShip(new Vector2(Random.Range(-4f,4f),5.5f), 1);
					}
					phase++;
				}
				break;
			
			//enemy wave 6
			case 15:
				if(timer <= 225)
				{
					for (int i = 0; i < 5; i++) 
					{
						SetEnemyShip(new Vector2(Random.Range(-4f,4f),5.5f), 1);
					}
					phase++;
				}
				break;
			
			//enemy wave 7
			case 16:
				if(timer <= 220)
				{
					for (int i = 0; i < 5; i++) 
					{
						SetEnemyShip(new Vector2(Random.Range(-4f,4f),5.5f), 1);
					}
					phase++;
				}
				break;
			
			//enemy wave 8
			case 17:
				if(timer <= 215)
				{
					// Same clearing step as phase 4, so the single type 5 ship arrives on an empty
					// field.
					GameObject[] go = GameObject.FindGameObjectsWithTag("Enemy");
					for(int i =0; i < go.Length; i++)
					{
						go[i].SetActive(false);	
					}
					
					SetEnemyShip(new Vector2(0,6), 5);
					phase++;
				}
				break;
			
			//blank
			case 18:
				// Two empty phases in a row give ten seconds with only the type 5 ship's wave.
				if(timer <= 210)
				{
					phase++;
				}
				break;
			
			//blank
			case 19:
				if(timer <= 205)
				{
					phase++;
				}
				break;
			
			//enemy wave 1
			case 20:
				if(timer <= 200)
				{
					SetEnemyShip(new Vector2(0,6), 4);
					for (int i = 0; i < 3; i++) 
					{
						SetEnemyShip(new Vector2(Random.Range(-3.5f,3.5f),5.5f), 1);
					}
					phase++;
				}
				break;
			
			//enemy wave 2
			case 21:
				if(timer <= 195)
				{
					for (int i = 0; i < 2; i++) 
					{
						SetEnemyShip(new Vector2(-2+i*4,6), 4);
					}
					phase++;
				}
				break;
			
			//enemy wave 3
			case 22:
				if(timer <= 190)
				{
					for (int i = 0; i < 3; i++) 
					{
						SetEnemyShip(new Vector2(-3+i*3,6), 4);
					}
					for (int i = 0; i < 3; i++) 
					{
						SetEnemyShip(new Vector2(Random.Range(-3.5f,3.5f),5.5f), 3);
					}
					phase++;
				}
				break;
			
			//blank
			case 23:
				if(timer <= 185)
				{
					phase++;
				}
				break;
			
			//enemy wave 4
			case 24:
				if(timer <= 180)
				{
					for (int i = 0; i < 4; i++) 
					{
						// Places four ships at x = -3, -1, 1 and 3, y = 5.
						SetEnemyShip(new Vector2(-3+i*2,5), 2);
					}
					for (int i = 0; i < 3; i++) 
					{
						SetEnemyShip(new Vector2(Random.Range(-3.5f,3.5f),5.5f), 3);
					}
					phase++;
				}
				break;
				
			//enemy wave 5
			case 25:
				if(timer <= 175)
				{
					for (int i = 0; i < 5; i++) 
					{
						SetEnemyShip(new Vector2(Random.Range(-4f,4f),5), 0);
					}
					phase++;
				}
				break;
			
			//enemy wave 6
			case 26:
				if(timer <= 170)
				{
					for (int i = 0; i < 3; i++) 
					{
						SetEnemyShip(new Vector2(Random.Range(-3.5f,3.5f),5.5f), 3);
					}
					phase++;
				}
				break;
			
			//enemy wave 7
			case 27:
				if(timer <= 165)
				{
					for (int i = 0; i < 5; i++) 
					{
						// These spawn at y = -5, the opposite edge from most waves.
						SetEnemyShip(new Vector2(Random.Range(-4f,4f),-5), 0);
					}
					phase++;
				}
				break;
			
			//enemy wave 8
			case 28:
				if(timer <= 160)
				{
					for (int i = 0; i < 4; i++) 
					{
						SetEnemyShip(new Vector2(Random.Range(-3.5f,3.5f),5.5f), 3);
					}
					phase++;
				}
				break;
			
			//enemy wave 9
			case 29:
				if(timer <= 155)
				{
					for (int i = 0; i < 5; i++) 
					{
						SetEnemyShip(new Vector2(0,5), 1);
					}
					phase++;
				}
				break;
			
			//enemy wave 10
			case 30:
				if(timer <= 150)
				{
					for (int i = 0; i < 5; i++) 
					{
						// Same five type 1 ships as the previous phase, but at y = -5.
						SetEnemyShip(new Vector2(0,-5), 1);
					}
					phase++;
				}
				break;
			
			//enemy wave 11
			case 31:
				if(timer <= 145)
				{
					for (int i = 0; i < 3; i++) 
					{
						SetEnemyShip(new Vector2(Random.Range(-3.5f,3.5f),5.5f), 3);
					}
					phase++;
				}
				break;
			
			//enemy wave 12
			case 32:
				if(timer <= 140)
				{
					for (int i = 0; i < 4; i++) 
					{
						SetEnemyShip(new Vector2(-3+(i*2f),6), 4);
					}
					phase++;
				}
				break;
			
			//enemy wave 13
			case 33:
				if(timer <= 135)
				{
					for (int i = 0; i < 3; i++) 
					{
						SetEnemyShip(new Vector2(Random.Range(-4f,4f),5.5f), 0);
					}
					phase++;
				}
				break;
			
			//enemy wave 14
			case 34:
				if(timer <= 130)
				{
					for (int i = 0; i < 2; i++) 
					{
						SetEnemyShip(new Vector2(Random.Range(-3f,3f),5.5f), 3);
					}
					phase++;
				}
				break;
			
			//enemy wave 15
			case 35:
				if(timer <= 125)
				{
					for (int i = 0; i < 3; i++) 
					{
						SetEnemyShip(new Vector2(Random.Range(-4f,4f),5.5f), 0);
					}
					phase++;
				}
				break;
			
			//enemy wave 16
			case 36:
				if(timer <= 120)
				{
					for (int i = 0; i < 2; i++) 
					{
						SetEnemyShip(new Vector2(Random.Range(-3f,3f),5.5f), 3);
					}
					phase++;
				}
				break;
			
			//enemy wave 17
			case 37:
				if(timer <= 115)
				{
					SetEnemyShip(new Vector2(0,6), 7);
					phase++;
				}
				break;
			
			//enemy wave 18
			case 38:
				if(timer <= 110)
				{
					for (int i = 0; i < 3; i++) 
					{
						SetEnemyShip(new Vector2(Random.Range(-3.5f,3.5f),5.5f), 3);
					}
					phase++;
				}
				break;
			
			//enemy wave 19
			case 39:
				if(timer <= 105)
				{
					for (int i = 0; i < 2; i++) 
					{
						// Places the two ships at x = -3 and 3.
						SetEnemyShip(new Vector2(-3+i*6,5), 7);
					}
					phase++;
				}
				break;
			
			//enemy wave 20
			case 40:
				if(timer <= 100)
				{
					for (int i = 0; i < 3; i++) 
					{
						// Three type 1 ships share the point x = -5; the next phase mirrors them
						// at x = 5.
						SetEnemyShip(new Vector3(-5,5), 1);
					}
					phase++;
				}
				break;
			
			//enemy wave 21
			case 41:
				if(timer <= 95)
				{
					for (int i = 0; i < 3; i++) 
					{
						SetEnemyShip(new Vector3(5,5), 1);
					}
					phase++;
				}
				break;
			
			//enemy wave 22
			case 42:
				if(timer <= 90)
				{
					SetEnemyShip(new Vector2(0,5.5f), 6);
					phase++;
				}
				break;
				
			//enemy wave 23
			case 43:
				if(timer <= 85)
				{
					for (int i = 0; i < 3; i++) 
					{
						SetEnemyShip(new Vector2(Random.Range(-4f,4f),6), 1);
					}
					phase++;
				}
				break;
			
			//enemy wave 24
			case 44:
				if(timer <= 80)
				{
					for (int i = 0; i < 3; i++) 
					{
						SetEnemyShip(new Vector2(Random.Range(-4f,4f),6), 2);
					}
					phase++;
				}
				break;
			
			//enemy wave 25
			case 45:
				if(timer <= 75)
				{
					for (int i = 0; i < 3; i++) 
					{
						SetEnemyShip(new Vector2(Random.Range(-4f,4f),6), 1);
					}
					phase++;
				}
				break;
			
			//enemy wave 26
			case 46:
				if(timer <= 70)
				{
					for (int i = 0; i < 2; i++) 
					{
						SetEnemyShip(new Vector2(-2.5f+i*5,5.5f), 6);
					}
					phase++;
				}
				break;
			
			//enemy wave 27
			case 47:
				if(timer <= 65)
				{
					for (int i = 0; i < 3; i++) 
					{
						SetEnemyShip(new Vector2(Random.Range(-4f,4f),6), 2);
					}
					phase++;
				}
				break;
			
			//enemy wave 28
			case 48:
				if(timer <= 60)
				{
					for (int i = 0; i < 3; i++) 
					{
						SetEnemyShip(new Vector2(Random.Range(-4f,4f),6), 1);
					}
					phase++;
				}
				break;
			
			//enemy wave 29
			case 49:
				if(timer <= 55)
				{
					for (int i = 0; i < 3; i++) 
					{
						SetEnemyShip(new Vector2(Random.Range(-4f,4f),6), 2);
					}
					phase++;
				}
				break;
			
			//enemy wave 30
			case 50:
				if(timer <= 50)
				{
					// The int 5 converts to float, so y is drawn from the float range 5 to 6.5.
					SetEnemyShip(new Vector2(Random.Range(-3f,3f),Random.Range(5,6.5f)), 7);
					phase++;
				}
				break;
			
			//enemy wave 31
			case 51:
				if(timer <= 45)
				{
					SetEnemyShip(new Vector2(Random.Range(-3f,3f),Random.Range(5,6.5f)), 7);
					phase++;
				}
				break;
			
			//enemy wave 32
			case 52:
				if(timer <= 40)
				{
					for(int i = 0; i < 2; i++)
					{
						SetEnemyShip(new Vector2(Random.Range(-3f,3f),Random.Range(5,6.5f)), 7);
					
					}
					phase++;
				}
				break;
			
			//enemy wave 33
			case 53:
				if(timer <= 35)
				{
					for(int i = 0; i < 4; i++)
					{
						// Same four-ship row as phase 24, at x = -3, -1, 1 and 3.
						SetEnemyShip(new Vector2(-3+i*2,5), 2);
					}
					phase++;
				}
				break;
			
			//enemy wave 34
			case 54:
				if(timer <= 30)
				{
					for (int i = 0; i < 4; i++) 
					{
						SetEnemyShip(new Vector2(-3+i*2,5), 2);
					}
					phase++;
				}
				break;
			
			//enemy wave 35
			case 55:
				if(timer <= 25)
				{
					for(int i = 0; i < 4;i++)
					{
						SetEnemyShip(new Vector2(-3+i*2,5), 4);
					}
					phase++;
				}
				break;
			
			//blank
			case 56:
				if(timer <= 20)
				{
					phase++;
				}
				break;
			
			//enemy wave 36
			case 57:
				if(timer <= 15)
				{
					SetEnemyShip(new Vector2(0,5), 7);
					phase++;
				}
				break;
			
			//enemy wave 37
			case 58:
				if(timer <= 10)
				{
					for(int i = 0; i < 3; i++)
					{
						SetEnemyShip(new Vector2(Random.Range(-3.5f,3.5f),5.5f), 3);
					}
					phase++;
				}
				break;
			
			//enemy wave 38
			case 59:
				if(timer <= 5)
				{
					for(int i = 0; i < 2; i++)
					{
						SetEnemyShip(new Vector2(-3+i*6,5), 7);
					}
					phase++;
				}
				break;
			
			//boss wave 39
			case 60:
				if(timer <= 0)
				{
					// The boss is enabled before being placed at (0,6); from the next frame Update
					// also draws its health bar.
					boss.SetActive(true);
					bossWarning.GetComponent<boss_warning>().PlayWarning();
					boss.transform.position = new Vector3(0,6,0);
					// Stopping by name first keeps at most one BossHealthBarStartup running.
					StopCoroutine("BossHealthBarStartup");
					StartCoroutine("BossHealthBarStartup");
					phase++;
				}
				break;
			
			//boss wave 40
			case 61:
				//boss stuff
				break;
			
			//ending phase
			case 62:
				//display total score
				scoreText.text = "Score:\n"+GameObject.FindGameObjectWithTag("Player").GetComponent<player>().GetScore()+"\n\n\nPress SPACE to\nContinue!";
				// The first frame of this phase only starts the score fade; Space is checked from
				// the next frame on, and only while not paused.
				if(!scoreText.GetComponent<fade_guitext_in>().enabled)
				{
					scoreText.GetComponent<fade_guitext_in>().enabled = true;
				}
				else
				{
					
					if(Input.GetKeyDown(KeyCode.Space) && !gameObject.GetComponent<pause_system>().GetPaused())
					{
						GameObject levelSwitcher = GameObject.FindGameObjectWithTag("LevelSwitcher");
						// The three arguments are passed through to level_switcher unchanged.
						levelSwitcher.GetComponent<level_switcher>().LoadLevel(8,1,1);
					}
				}
				break;
				
			//default
			default:
				break;
		}
	
	}
	
	/// <summary>
	/// Takes the next slot of the chosen pool in a cycle: a counter at 24 increments to 25, wraps
	/// to 0 and slot 0 is used. A 26th spawn of one type thus takes over the oldest instance even
	/// if it is still active. The instance is activated, reset through its type's component, then
	/// moved to pos. Type values outside 0 to 7 match no branch and spawn nothing.
	/// </summary>
	void SetEnemyShip(Vector3 pos, int type)
	{
		//if the ship is type 1
		if(type == 0)
		{
			shipOneCounter++;
			
			if(shipOneCounter > 24)
			{
				shipOneCounter = 0;
			}
			
			shipOne[shipOneCounter].SetActive(true);
			
			shipOne[shipOneCounter].GetComponent<enemy_ship_one>().Reset();
			
			shipOne[shipOneCounter].transform.position = pos;
		}
		
		//if the ship is type 2
		if(type == 1)
		{
			shipTwoCounter++;
			
			if(shipTwoCounter > 24)
			{
				shipTwoCounter = 0;
			}
			
			shipTwo[shipTwoCounter].SetActive(true);
			
			shipTwo[shipTwoCounter].GetComponent<enemy_ship_two>().Reset();
			
			shipTwo[shipTwoCounter].transform.position = pos;
		}
		
		//if the ship is type 3
		if(type == 2)
		{
			shipThreeCounter++;
			
			if(shipThreeCounter > 24)
			{
				shipThreeCounter = 0;
			}
			
			shipThree[shipThreeCounter].SetActive(true);
			
			shipThree[shipThreeCounter].GetComponent<enemy_ship_three>().Reset();
			
			shipThree[shipThreeCounter].transform.position = pos;
		}
		
		//if the ship is type 4
		if(type == 3)
		{
			shipFourCounter++;
			
			if(shipFourCounter > 24)
			{
				shipFourCounter = 0;
			}
			
			shipFour[shipFourCounter].SetActive(true);
			
			shipFour[shipFourCounter].GetComponent<enemy_ship_four>().Reset();
			
			shipFour[shipFourCounter].transform.position = pos;
		}
		
		//if the ship is type 5
		if(type == 4)
		{
			shipFiveCounter++;
			
			if(shipFiveCounter > 24)
			{
				shipFiveCounter = 0;
			}
			
			shipFive[shipFiveCounter].SetActive(true);
			
			shipFive[shipFiveCounter].GetComponent<enemy_ship_five>().Reset();
			
			shipFive[shipFiveCounter].transform.position = pos;
			
			// Only type 4 instances get this 180-degree turn about z, reapplied on every spawn.
			shipFive[shipFiveCounter].transform.localEulerAngles = new Vector3(0,0,180);
		
		}
		
		//if the ship is type 6
		if(type == 5)
		{
			shipSixCounter++;
			
			if(shipSixCounter > 24)
			{
				shipSixCounter = 0;
			}
			
			shipSix[shipSixCounter].SetActive(true);
			
			shipSix[shipSixCounter].GetComponent<enemy_ship_six>().Reset();
			
			shipSix[shipSixCounter].transform.position = pos;
		}
		
		//if the ship is type 7
		if(type == 6)
		{
			shipSevenCounter++;
			
			if(shipSevenCounter > 24)
			{
				shipSevenCounter = 0;
			}
			
			shipSeven[shipSevenCounter].SetActive(true);
			
			shipSeven[shipSevenCounter].GetComponent<enemy_ship_seven>().Reset();
			
			shipSeven[shipSevenCounter].transform.position = pos;
		}
		
		//if the ship is type 8
		if(type == 7)
		{
			shipEightCounter++;
			
			if(shipEightCounter > 24)
			{
				shipEightCounter = 0;
			}
			
			shipEight[shipEightCounter].SetActive(true);
			
			shipEight[shipEightCounter].GetComponent<enemy_ship_eight>().Reset();
			
			shipEight[shipEightCounter].transform.position = pos;
		}
		
	
	}
	
	
	/// <summary>
	/// Moves the main camera to a random offset within ±0.2 on x and y for 25 frames, then back to
	/// (0,0,-10); this overwrites any other camera position.
	/// </summary>
	IEnumerator ShakeCamera()
	{
		for (int i = 0; i < 25; i++) 
		{
			Camera.main.transform.position = new Vector3(Random.Range(-0.2f,0.2f),Random.Range(-0.2f,0.2f),-10);
			yield return null;
		}
		
		Camera.main.transform.position = new Vector3(0,0,-10);	
	}
	
	IEnumerator SwitchBackground()
	{
		// Each frame adds 0.00005 to both backgrounds while background1's speed is negative; the
		// step is per frame, not per second, so a speed of -0.01 takes 200 frames. Only
		// background1 is tested.
		while(background1.GetComponent<background_scroll>().GetSpeed() < 0)
		{
			background1.GetComponent<background_scroll>().AddSpeed(0.00005f);
			background2.GetComponent<background_scroll>().AddSpeed(0.00005f);
			yield return null;	
		}
		
		// Both speeds are set to exactly 0 to remove any overshoot from the last step.
		background1.GetComponent<background_scroll>().SetSpeed(0);
		background2.GetComponent<background_scroll>().SetSpeed(0);
		// The schedule is set to phase 9, so Update's next check is phase 9's 255-second
		// threshold.
		phase = 9;
	}
	
	/// <summary>
	/// The outer loop runs once, since setupBar becomes true at its end. The timer text fades out
	/// at 2 alpha per second, about half a second from full. The bar frame and overlay then fade in
	/// at the same rate, and the filled part at 1 per second.
	/// </summary>
	IEnumerator BossHealthBarStartup()
	{
		bool setupBar = false;
		
		while(!setupBar)
		{
			while(timerText.color.a > 0)
			{
				timerText.color -= new Color(0,0,0,2*Time.deltaTime);
				yield return null;	
			}
			
			// The timer text is hidden once its alpha reaches zero; Update keeps writing its text,
			// which no longer shows.
			timerText.enabled = false;
			
			bossHealthBackground.enabled = true;
			bossHealthOverlay.enabled = true;
			
			// Only the frame's alpha ends the loop, and the overlay gets the same step, so the two
			// finish together only if they start at the same alpha.
			while(bossHealthBackground.color.a < 1)
			{
				bossHealthBackground.color += new Color(0,0,0,2*Time.deltaTime);	
				bossHealthOverlay.color += new Color(0,0,0,2*Time.deltaTime);
				yield return null;
			}
			
			bossHealth.enabled = true;
			
			while(bossHealth.color.a < 1)
			{
				bossHealth.color += new Color(0,0,0,1*Time.deltaTime);
				yield return null;
			}
			
			
			setupBar = true;
			
			yield return null;
			
		}
	}

}
