using UnityEngine;

/// <summary>
/// Escape toggles a pause. On pause it snapshots bullets and enemies, zeroes bullet speeds and
/// disables behaviours; on resume it restores the same snapshot.
/// </summary>
public class pause_system : MonoBehaviour {
	
	//Public Booleans
	public bool paused;
	
	//Public GUI Texture Objects
	public GUITexture pauseScreen;
	
	//Private Game Object Variables
	private GameObject[] mob_bullet;
	private GameObject[] player_bullet;
	
	private GameObject[] mobs;
	
	private GameObject player;
	
	//Private Float Array Variables
	private float[] mob_bullet_speed;
	private float[] player_bullet_speed;

	// Use this for initialization
	void Start () {
		paused = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (paused == false)
			{
				//Sets all the Enemy Bullets Object Variable
				mob_bullet = GameObject.FindGameObjectsWithTag("MonsterBullet");
				
				//Sets all the Player Bullets Object Variable
				player_bullet = GameObject.FindGameObjectsWithTag("PlayerBullet");
				
				//Sets new Arrays for storing enemy and player bullets speeds
				mob_bullet_speed = new float[mob_bullet.Length];
				// Each speed is stored at the same index as its object. Slots that are skipped
				// stay 0.
				player_bullet_speed = new float[player_bullet.Length];
				
				//Sets all the Mobs Object Variable
				mobs = GameObject.FindGameObjectsWithTag("Enemy");
				
				//Sets the Player Object Variable
				player = GameObject.FindGameObjectWithTag("Player");
				
				//Sets the enemy bullets speed to 0, and stores it
				for (int i = 0; i < mob_bullet.Length; i++)
				{
					// Entries can go inactive before resume; their saved speed is then just left
					// unused.
					if (mob_bullet[i].activeSelf)
					{
						mob_bullet_speed[i] = mob_bullet[i].GetComponent<bullet>().GetSpeed();
						mob_bullet[i].GetComponent<bullet>().SetSpeed(0);
					}
						
				}
				
				//Sets the player bullets speed to 0, and stores it
				for (int i = 0; i < player_bullet.Length; i++)
				{
					if (player_bullet[i].activeSelf)
					{
						player_bullet_speed[i] = player_bullet[i].GetComponent<bullet>().GetSpeed();
						player_bullet[i].GetComponent<bullet>().SetSpeed(0);
					}
				}
				
				//Disables the player from moving and firing bullets
				player.GetComponent<player>().enabled = false;
				
				//Disables all the enemies and bosses
				for(int i = 0; i < mobs.Length; i++)
				{
					if(mobs[i].activeSelf)
					{
						// Type ids 0-7 map to ships and 10-16 to bosses. Any other id is not
						// frozen.
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 0)
						{
							mobs[i].GetComponent<enemy_ship_one>().enabled = false;	
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 1)
						{
							mobs[i].GetComponent<enemy_ship_two>().enabled = false;
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 2)
						{
							mobs[i].GetComponent<enemy_ship_three>().enabled = false;	
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 3)
						{
							mobs[i].GetComponent<enemy_ship_four>().enabled = false;	
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 4)
						{
							mobs[i].GetComponent<enemy_ship_five>().enabled = false;	
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 5)
						{
							mobs[i].GetComponent<enemy_ship_six>().enabled = false;	
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 6)
						{
							mobs[i].GetComponent<enemy_ship_seven>().enabled = false;	
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 7)
						{
							mobs[i].GetComponent<enemy_ship_eight>().enabled = false;	
						}
						
						//Bosses
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 10)
						{
							mobs[i].GetComponent<boss_one>().enabled = false;	
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 11)
						{
							mobs[i].GetComponent<boss_two>().enabled = false;	
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 12)
						{
							mobs[i].GetComponent<boss_three>().enabled = false;	
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 13)
						{
							mobs[i].GetComponent<boss_four>().enabled = false;	
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 14)
						{
							mobs[i].GetComponent<boss_five>().enabled = false;	
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 15)
						{
							mobs[i].GetComponent<boss_six>().enabled = false;	
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 16)
						{
							mobs[i].GetComponent<boss_seven>().enabled = false;	
						}
					}
				}
				
				//Enables the "PAUSED" screen...
				pauseScreen.enabled = true;
				
				//...and toggles the paused on 
				paused = true;
			}
			else//"Resume" is pressed...
			{
				//Sets the enemy bullets back to normal speed
				for (int i = 0; i < mob_bullet.Length; i++)
				{
					if (mob_bullet[i].activeSelf)
					{
						mob_bullet[i].GetComponent<bullet>().SetSpeed(mob_bullet_speed[i]);
					}
						
				}
				
				//Sets the player bullets back to normal speed
				for (int i = 0; i < player_bullet.Length; i++)
				{
					if (player_bullet[i].activeSelf)
					{
						player_bullet[i].GetComponent<bullet>().SetSpeed(player_bullet_speed[i]);
					}
				}
				
				//Enables the player to move and fire bullets
				player.GetComponent<player>().enabled = true;
				
				//Enables all the enemies and bosses
				for(int i = 0; i < mobs.Length; i++)
				{
					if(mobs[i].activeSelf)
					{
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 0)
						{
							mobs[i].GetComponent<enemy_ship_one>().enabled = true;	
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 1)
						{
							mobs[i].GetComponent<enemy_ship_two>().enabled = true;
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 2)
						{
							mobs[i].GetComponent<enemy_ship_three>().enabled = true;	
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 3)
						{
							mobs[i].GetComponent<enemy_ship_four>().enabled = true;	
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 4)
						{
							mobs[i].GetComponent<enemy_ship_five>().enabled = true;	
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 5)
						{
							mobs[i].GetComponent<enemy_ship_six>().enabled = true;	
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 6)
						{
							mobs[i].GetComponent<enemy_ship_seven>().enabled = true;	
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 7)
						{
							mobs[i].GetComponent<enemy_ship_eight>().enabled = true;	
						}
						
						//Bosses
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 10)
						{
							mobs[i].GetComponent<boss_one>().enabled = true;	
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 11)
						{
							mobs[i].GetComponent<boss_two>().enabled = true;	
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 12)
						{
							mobs[i].GetComponent<boss_three>().enabled = true;	
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 13)
						{
							mobs[i].GetComponent<boss_four>().enabled = true;	
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 14)
						{
							mobs[i].GetComponent<boss_five>().enabled = true;	
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 15)
						{
							mobs[i].GetComponent<boss_six>().enabled = true;	
						}
						if(mobs[i].GetComponent<type_handler>().GetEnemyType() == 16)
						{
							mobs[i].GetComponent<boss_seven>().enabled = true;	
						}
					}
				}
				
				//...and disables the "PAUSED" GUI Texture;
				pauseScreen.enabled = false;
				
				//...and toggles the pause off
				paused = false;
			}
		}
		
		if (paused == true)
		{
			// Space while paused loads the menu (level 0) without unpausing first.
			if (Input.GetKeyDown(KeyCode.Space))
			{
				GameObject lvl = GameObject.FindGameObjectWithTag("LevelSwitcher");
				lvl.GetComponent<level_switcher>().LoadLevel(0, 1, 1);	
			}
		}
		
	}
	
	//Return if game is paused
	public bool GetPaused()
	{
		return paused;	
	}
}
