/*
 * Drives the player ship: it moves within fixed bounds, fires from a pool of 250 bullets, spends
 * power on shields, and tracks health, power, score, high score and continues. Start must run
 * first, since it builds the pool, the audio sources and the starting stats that Update and
 * SetBullet use. Enemy bullets reach the ship through OnTriggerEnter2D, which lowers health and
 * starts PlayerHit. When health reaches 0, Update starts PlayerDeath, which spends a continue and
 * clears the screen, or loads level 0 when continues run out. Both coroutines set resetTimer, and
 * while it runs Update erases nearby enemy bullets.
 */
using UnityEngine;
using System.Collections;

public class player : MonoBehaviour
{

	private Transform myTransform;
	public Sprite playerOne;
	public Sprite playerTwo;
	public GameObject playerHit;
	public GameObject clearScreenEffect;
	public GameObject playerHitClear;
	public GameObject invertScreen;
	public GameObject shieldHitEffect;
	public GameObject playerHitClearEffect;
	
	//Private Float Variables
	private float moveSpeed;
	/// <summary>
	/// Counts down by frame time. A volley fires only once it reaches 0 and then resets to 0.1, so
	/// at most about ten volleys, or twenty bullets, go out each second.
	/// </summary>
	private float shootTimer;
	
	/// <summary>
	/// While it is 0 or above, Update removes enemy bullets within 2 units and counts it down.
	/// PlayerHit sets it to 3 and PlayerDeath to 5. It starts at 0, so the first frame also runs
	/// one clear.
	/// </summary>
	private float resetTimer;
	
	private float health;
	private float maxHealth;
	
	private float power;
	private float maxPower;
	
	/// <summary>
	/// Blocks only the four movement inputs. Shooting, shields and the focus speed change still run
	/// while it is set.
	/// </summary>
	private bool freezeMovement;	
	
	//Public Game Object Variables
	public GameObject bulletObject;
	
	//Private Game Object Variables
	private GameObject[] bullet;
	
	//Integers
	private int bulletCount;
	
	//Audio Sources and Clips
	public AudioSource shootSound;
	
	public AudioSource playerHitSound;
	
	//Private Audio Sources and Public Audio Clips
	private AudioSource deathSound_as;
	private AudioSource bombSoundSource;
	
	public AudioClip deathSound;
	public AudioClip bombSound;
	
	//Game Objects
	public GameObject playerShield;
	
	//Public GUI Texts
	public GUIText scoreText;
	public GUIText continueText;
	public GUIText highScoreText;
	
	private int score;
	private int highScore;
	private int playerType;
	
	//Booleans
	
	public bool scoreScreen;
	
	//Integers
	
	private int continueCount;

	// Use this for initialization
	void Start ()
	{
		myTransform = this.gameObject.transform;
		
		freezeMovement = false;
		
		//Set Audio
		deathSound_as = this.gameObject.AddComponent<AudioSource>();
		deathSound_as.clip = deathSound;
		
		bombSoundSource = this.gameObject.AddComponent<AudioSource>();
		bombSoundSource.clip = bombSound;
		
		//Set Variables
		moveSpeed = 0.1f;
		// Pool of 250 player bullets, created once and recycled by SetBullet. They start inactive,
		// parked at (-100,-100).
		bullet = new GameObject[250];
		for (int b = 0; b < 250; b++)
		{
			bullet[b] = Instantiate(bulletObject, new Vector3(-100,-100,0), Quaternion.identity) as GameObject;
			bullet[b].transform.parent = GameObject.FindGameObjectWithTag("BulletHolder").transform;
			bullet[b].SetActive(false);
		}
		bulletCount = 0;
		shootTimer = 0;
		resetTimer = 0;

		maxHealth = 10.0f;
		maxPower = 100.0f;
		
		//If not on the in-game GUIs...
		if (Application.loadedLevel != 9)
		{
			scoreText.text = "Score" + "\n" + "0";	
		}
		// Read once here. AddScore and SetScore raise it in memory, and it is written back to
		// PlayerPrefs only by GetScore and PlayerDeath.
		highScore = PlayerPrefs.GetInt("High Score");
		// Set on every level: at 0 health Update restarts PlayerDeath each frame.
		health = maxHealth;
		
		//If not on the Main Intro...
		if (Application.loadedLevel > 0)
		{
			// Starts above maxPower, so the power cap in Update lowers it to 100 on the first
			// frame. On level 0, power and continueCount keep their default of 0.
			power = 150.0f;
			continueCount = 10;
		}
		
		GameObject levelSwitcher_go = GameObject.FindGameObjectWithTag("LevelSwitcher");
		// Types 0 and 1 pick the sprite, scale, speeds and bullet pattern. Any other value keeps
		// the prefab sprite, moves at the 0.1 set above and fires no bullets, though the shoot
		// sound still plays.
		playerType = levelSwitcher_go.GetComponent<level_switcher>().GetPlayerType();
		
		if (playerType == 0)
		{
			this.gameObject.GetComponent<SpriteRenderer>().sprite = playerOne;	
		}
		if (playerType == 1)
		{
			this.gameObject.GetComponent<SpriteRenderer>().sprite = playerTwo;
			myTransform.localScale = new Vector3(0.5f, 0.5f, 1);
		}
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (scoreScreen == false)
		{
			scoreText.text = "Score" + "\n" + score;
			highScoreText.text = "Hiscore" + "\n" + highScore;
		}
		
		//Player Death
		if (health <= 0)
		{
			// Stopping by name before starting keeps a single PlayerDeath running. While continues
			// remain, its first part runs at once and restores health before its first yield, so
			// this check is false on the next frame.
			StopCoroutine("PlayerDeath");
			StartCoroutine("PlayerDeath");
		}
		
		//Stat Caps
		if (health < 0)
		{
			// These caps run after the death check, so health pushed below 0 by SetHealth or
			// AddHealth still triggers death this frame and only then is raised to 0.
			health = 0;	
		}
		if (health > maxHealth)
		{
			health = maxHealth;	
		}
		
		//Power Caps
		if (power < 0)
		{
			// Also catches the shield cost. For example, 3 - 5 = -2 is raised to 0 here on the
			// next frame, because the shield code runs after the caps.
			power = 0;	
		}
		if (power > maxPower)
		{
			power = maxPower;	
		}
		
		//Game Section
		if (scoreScreen == false)
		{
			//If movement is not frozen...
			if (freezeMovement == false)
			{
				//Moves the Player Object Up
				if (Input.GetButton("Up"))
				{
					// Each bound is checked before moving, so the ship can pass it by one frame's
					// step, e.g. 4 * 0.016 = 0.064 units at type-0 normal speed.
					if (myTransform.position.y <= 4.0f)
					{
						myTransform.Translate(Vector3.up * moveSpeed * Time.deltaTime);
					}
				}
			
				//Moves the Player Object Down
				if (Input.GetButton("Down"))
				{
					if (myTransform.position.y >= -4.25f)
					{
						myTransform.Translate(Vector3.down * moveSpeed * Time.deltaTime);
					}
				}
			
				//Moves the Player Object Left
				if (Input.GetButton("Left"))
				{
					if (myTransform.position.x >= -3.2f)
					{
						myTransform.Translate(Vector3.left * moveSpeed * Time.deltaTime);
					}
				}
			
				//Moves the Player Object Right
				if (Input.GetButton("Right"))
				{
					if (myTransform.position.x <= 3.2f)
					{
						myTransform.Translate(Vector3.right * moveSpeed * Time.deltaTime);
					}
				}
			}
			
			//Sets the Speed to Slow If Holding Focus Button
			if (Input.GetButton("Focus"))
			{
				// Set after movement has run, so a new speed takes effect on the next frame. The
				// very first frame moves at the 0.1 from Start.
				if (playerType == 0)
				{
					moveSpeed = 1.5f;
				}
				if (playerType == 1)
				{
					moveSpeed = 2.0f;
				}
			}
			else
			{
				if (playerType == 0)
				{
					moveSpeed = 4.0f;
				}
				if (playerType == 1)
				{
					moveSpeed = 5.0f;
				}
			}
		
			shootTimer -= Time.deltaTime;
			
			//Fires the Player's Current Form...
			if (Input.GetButton("Shoot") && shootTimer <= 0)
			{
				//If Focused...
				if (Input.GetKey(KeyCode.LeftShift))
				{
					//If Alpha Form...
					if (playerType == 0)
					{
						// Focused fire checks Left Shift directly, not the Focus button. Damage
						// grows with power: at power 100 each type-0 bullet does 1 +
						// RoundToInt(10) = 11. The second bullet gets an integer angle from -5 to
						// 4, because the int overload of Random.Range excludes its maximum.
						SetBullet(new Vector3(myTransform.position.x, myTransform.position.y + 0.5f, 0),0, 15, 4, 1 + Mathf.RoundToInt(power / 10));
						SetBullet(new Vector3(myTransform.position.x, myTransform.position.y + 0.5f, 0),Random.Range(-5,5), 15, 4, 1 + Mathf.RoundToInt(power / 10));	
					}
			
					//If Beta Form...
					if (playerType == 1)
					{
						// Type 1 divides power by 20, so at power 100 each bullet does 6. The two
						// bullets start 0.2 to either side and are turned -2 and 2 degrees.
						SetBullet(new Vector3(myTransform.position.x - 0.2f, myTransform.position.y + 0.4f, 0),-2, 15, 4, 1 + Mathf.RoundToInt(power / 20));
						SetBullet(new Vector3(myTransform.position.x + 0.2f, myTransform.position.y + 0.4f, 0),2, 15, 4, 1 + Mathf.RoundToInt(power / 20));	
					}
				}
				else
				{
					//If Alpha Form...
					if (playerType == 0)
					{
						SetBullet(new Vector3(myTransform.position.x, myTransform.position.y + 0.5f, 0),0, 10, 2, 1 + Mathf.RoundToInt(power / 10));
						SetBullet(new Vector3(myTransform.position.x, myTransform.position.y + 0.5f, 0),Random.Range(-5,5), 10, 2, 1 + Mathf.RoundToInt(power / 10));	
					}
			
					//If Beta Form...
					if (playerType == 1)
					{
						SetBullet(new Vector3(myTransform.position.x - 0.41f, myTransform.position.y + 0.2f, 0),0, 10, 4, 1 + Mathf.RoundToInt(power / 20));
						SetBullet(new Vector3(myTransform.position.x + 0.41f, myTransform.position.y + 0.2f, 0),0, 10, 4, 1 + Mathf.RoundToInt(power / 20));	
					}
				}
				shootSound.Play();
				shootTimer = 0.1f;
			}
			// GetButtonDown fires once per press. Any positive power allows a shield, so power can
			// dip below 0 until the next cap. Restarting CameraShake by name keeps only one shake
			// running.
			if (Input.GetButtonDown("Shield") && power > 0)
			{
				Instantiate(playerShield, myTransform.position, Quaternion.identity);
				power -= 5;
				bombSoundSource.Play();
				
				StopCoroutine("CameraShake");
				StartCoroutine("CameraShake");
			}
			
			if (resetTimer >= 0)
			{
				resetTimer -= Time.deltaTime;
				// Unity's tag search returns only active objects. Each frame while the timer
				// lasts, every live enemy bullet within 2 units is deactivated and leaves an
				// effect.
				GameObject[] bullets = GameObject.FindGameObjectsWithTag("MonsterBullet");
				for (int i = 0; i < bullets.Length; i++)
				{
					if (Vector3.Distance(bullets[i].transform.position, myTransform.position) < 2)
					{
						bullets[i].SetActive(false);
						Instantiate(shieldHitEffect, bullets[i].transform.position, Quaternion.identity);
					}	
				}
			}
		}
		else
		{
			// On the score screen the ship only spins, at 175 degrees per second about z. The stat
			// and power caps above still run.
			myTransform.localEulerAngles += new Vector3(0,0,175 * Time.deltaTime);	
		}
	}
	
	//Makes an object look at another object
	float RotateToPoint(Vector3 pos_1, Vector3 pos_2)
	{
		// Returns an angle in degrees. i_1 is the vertical distance and i_2 the horizontal one, so
		// f = atan(|dx| / |dy|). From (0,0): (1,-1) gives 45, (-1,-1) gives -45, and (0,1) gives
		// 180 - 0 = 180. Equal y makes i_1 zero, so the float division gives infinity and a result
		// near 90. Identical points give NaN.
		float x_a, x_b, x_c, y_a, y_b, y_c;
		x_a = pos_1.x;
		y_a = pos_1.y;
		x_b = pos_2.x;
		y_b = pos_2.y;
		
		x_c = pos_1.x;
		y_c = pos_2.y;
		
		float i_1 = Mathf.Sqrt(Mathf.Pow(x_c - x_a, 2) + Mathf.Pow(y_c - y_a, 2));
		float i_2 = Mathf.Sqrt(Mathf.Pow(x_c - x_b, 2) + Mathf.Pow(y_c - y_b, 2));
		
		float f = Mathf.Atan(i_2 / i_1);
		f *= 180;
		f /= 3.1415f;
		
		//Offset Angle
		if(y_a < y_b)
		{
			f = 180 - f;
		}
		if(x_a > x_b)
		{
			f *= -1;
		}
		return f;
	}
	
	
	void SetBullet(Vector3 pos, float rot, float speed, int type, int damage)
	{
		// Advances before use, so the first shot takes slot 1, and slot 0 is used only after the
		// wrap from 249. Slots are reused in order whether or not the old bullet is still flying.
		// At 20 bullets a second, a slot comes back after about 12.5 seconds.
		bulletCount++;
		if (bulletCount > 249)
		{
			bulletCount = 0;
		}
		bullet[bulletCount].SetActive(true);
		bullet[bulletCount].transform.position = pos;
		bullet[bulletCount].transform.localEulerAngles = new Vector3(0, 0, rot);
		bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
		bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
		bullet[bulletCount].GetComponent<bullet>().SetDamage(damage);
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		//If the Player Object touches an Enemy Bullet...
		if (col.gameObject.tag == "MonsterBullet")
		{
			// The bullet is parked off-screen and deactivated. PlayerHit starts before health
			// drops, and its first part runs at once, removing enemy bullets within 4 units.
			col.transform.position = new Vector3(-100,-100,0);
			col.gameObject.SetActive(false);
			StopCoroutine("PlayerHit");
			StartCoroutine("PlayerHit");
			health--;
			playerHitSound.Play();
			
			// Health is floored at 0. No hit effect is spawned on the killing hit; instead,
			// Update's death check starts PlayerDeath on its next run.
			if (health <= 0)
			{
				health = 0;	
			}
			if (health > 0)
			{
				Instantiate(playerHit, myTransform.position, Quaternion.identity);
			}
		}
	}
	
	/// <summary>
	/// Caps only at maxHealth. A negative amount can take health below 0 until Update runs its
	/// death check and cap.
	/// </summary>
	public void AddHealth(float amount)
	{
		//If the amount goes beyond the maxHealth, health is capped at maxHealth...
		if (health + amount >= maxHealth)
		{
			health = maxHealth;	
		}
		else
		{
			health += amount;	
		}
	}
	
	/// <summary>
	/// Not clamped here. Update caps the value, and 0 or less starts PlayerDeath.
	/// </summary>
	public void SetHealth(float amount)
	{
		health = amount;	
	}
	
	//Returns the health of the player as a percentage (0% - 100%).
	public float GetHealthPct()
	{
		// For example, health 7 with maxHealth 10 gives 70.
		return health / maxHealth * 100;
	}
	
	//Returns the health of the player as a value (0 - max health)
	public float GetHealth()
	{
		return health;
	}
	
	public void AddPower(float amount)
	{
		//If the amount goes beyond the maxPower, power is capped at maxPower...
		if (power + amount >= maxPower)
		{
			power = maxPower;	
		}
		else
		{
			power += amount;	
		}
	}
	
	//Returns the power of the player as a value (0 - max power)
	public float GetPower()
	{
		return power;	
	}
	
	//Returns the power of the player as a percent 
	//(0% - 100%)
	public float GetPowerPct()
	{
		return power / maxPower * 100;	
	}
	
	/// <summary>
	/// Not clamped here. Update's caps bring it back into 0 to 100.
	/// </summary>
	public void SetPower(float amount)
	{
		power = amount;	
	}
	
	public void AddScore(int amount)
	{
		score += amount;
		if (score > highScore)
		{
			highScore = score;	
		}
	}
	
	public void SetScore(int amount)
	{
		score = amount;
		if (score > highScore)
		{
			highScore = score;	
		}
	}
	
	/// <summary>
	/// Reading the score also writes the high score to PlayerPrefs. score_screen gets the final
	/// score through this call.
	/// </summary>
	public int GetScore()
	{
		PlayerPrefs.SetInt("High Score", highScore);
		return score;	
	}
	
	public int GetHighScore()
	{
		return highScore;	
	}
	
	public void AddContinue(int amount)
	{
		continueCount += amount;	
	}
	
	public void SetContinue(int amount)
	{
		continueCount = amount;	
	}
	
	public int GetContinue()
	{
		return continueCount;	
	}
	
	/// <summary>
	/// Spends one continue, saves the high score, zeroes the score, starts a 5 second bullet clear
	/// and attaches a shield as a child of the ship.
	/// </summary>
	IEnumerator PlayerDeath()
	{
		continueCount--;
		PlayerPrefs.SetInt("High Score", highScore);
		score = 0;
		resetTimer = 5;
		
		GameObject player_shield_go = Instantiate(playerShield, myTransform.position, Quaternion.identity) as GameObject;
		player_shield_go.transform.parent = myTransform;
		
		// With continues left, every active enemy bullet and every active enemy of type below 10
		// is removed with an effect, so types 10 and above stay. Health is restored before the
		// first yield.
		if (continueCount >= 0)
		{
			continueText.text = "Continues Left: " + continueCount;
			continueText.GetComponent<fade_guitext_in>().Reset();
			
			GameObject[] game_bullets = GameObject.FindGameObjectsWithTag("MonsterBullet");
			for (int i = 0; i < game_bullets.Length; i++)
			{
				game_bullets[i].SetActive(false);
				Instantiate(clearScreenEffect, game_bullets[i].transform.position, Quaternion.identity);
			}
			
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			for (int i = 0; i < enemies.Length; i++)
			{
				if (enemies[i].activeSelf && enemies[i].GetComponent<type_handler>().GetEnemyType() < 10)
				{
					enemies[i].SetActive(false);
					Instantiate(clearScreenEffect, enemies[i].transform.position, Quaternion.identity);
				}
			}
			health = maxHealth;
			deathSound_as.Play();
			
			// Shakes for 75 frames with random offsets of up to 0.2 in x and y, keeping z at -10.
			// The camera then returns to the origin.
			for (int i = 0; i < 75; i++)
			{
				Camera.main.transform.position = new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f), - 10);
				yield return null;
			}
			
			Camera.main.transform.position = new Vector3(0, 0, -10);
		}
		// Starting from 10 continues, the tenth death leaves 0, so both blocks run in order: the
		// screen is cleared and shaken for 75 frames, then level 0 loads. At -1, only the load
		// runs.
		if (continueCount <= 0)
		{
			GameObject lvl = GameObject.FindGameObjectWithTag("LevelSwitcher");
			lvl.GetComponent<level_switcher>().LoadLevel(0, 0.5f, 1);
		}
	}
	
	/// <summary>
	/// Spawns a hit effect that follows the ship, starts a 3 second clear in Update, and at once
	/// removes bullets within 4 units.
	/// </summary>
	IEnumerator PlayerHit()
	{
		Instantiate(playerHitClear, myTransform.position, Quaternion.identity);
		GameObject player_hit_clear_effect_go = Instantiate(playerHitClearEffect, myTransform.position, Quaternion.identity) as GameObject;
		player_hit_clear_effect_go.transform.parent = myTransform;
		resetTimer = 3;
		
		GameObject[] game_bullets = GameObject.FindGameObjectsWithTag("MonsterBullet");
		for (int i = 0; i < game_bullets.Length; i++)
		{
			if (Vector3.Distance(game_bullets[i].transform.position, myTransform.position) < 4)
			{
				game_bullets[i].SetActive(false);
				Instantiate(shieldHitEffect, game_bullets[i].transform.position, Quaternion.identity);
			}
		}
		
		// Shakes only during the first 10 frames. The camera is set back to (0,0,-10) after every
		// yield, so each offset lasts one frame and the camera is recentred on every one of the 30
		// frames.
		for (int i = 0; i < 30; i++)
		{
			//Camera shake
			if (i < 10)
			{
				Camera.main.transform.position = new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f), - 10);
			}
			
			yield return null;
			
			//Resets camera location to original position
			Camera.main.transform.position = new Vector3(0, 0, -10);
		}
	}
	
	/// <summary>
	/// Started by the shield input. Shakes for 70 frames with random offsets, then returns to the
	/// origin.
	/// </summary>
	IEnumerator CameraShake()
	{
		for (int i = 0; i < 70; i++)
		{
			Camera.main.transform.position = new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f), - 10);
			yield return null;
		}

		Camera.main.transform.position = new Vector3(0, 0, -10);
	}
	
	public bool GetFreezeMovement()
	{
		return freezeMovement;	
	}
	
	public void SetFreezeMovement(bool freeze)
	{
		freezeMovement = freeze;	
	}
}
