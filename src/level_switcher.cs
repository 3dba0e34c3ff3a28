/*
 * Survives scene loads so it can fade between scenes and carry the player's score, continues,
 * health and power from one scene to the next. It also handles the mute, fullscreen and screenshot
 * keys. LoadLevel only records the target scene and the fade rates. Update then raises fade_value
 * while lowering the volume, loads the scene when the cover is full, and lowers the fade again
 * while pushing the saved stats into the new Player. OnGUI draws fade_tex over the screen with
 * fade_value as its alpha.
 */
using System;
using UnityEngine;

public class level_switcher : MonoBehaviour {
	public Texture2D fade_tex, introImage;
	public int gameScore, continueCount;
	float playerHealth, playerPower;
	float fade_value;
	bool loaded_level, switching_level, muted, show_intro_image;
	float time_fade_out, time_fade_in;
	int level_to_load;
	
	int playerType;
	
	int volume_level;
	
	public string filepath;
	string timestamp;
	
	public float timeScale;
	
	void Start () {
		DontDestroyOnLoad(gameObject);
		
		fade_value = 0f;
		loaded_level = true;
		switching_level = false;
		muted = false;
		show_intro_image = false;
		
		timeScale = 1f;
		
		volume_level = PlayerPrefs.GetInt ("Volume Level", 100);
		AudioListener.volume = (volume_level/100f);
		
		Application.targetFrameRate = 60;
	}
	
	void Update () {
		// Any value written to Time.timeScale elsewhere is replaced here on the next frame.
		Time.timeScale = timeScale;
		
		// Scene 0 can hold a new LevelSwitcher beside the one kept by DontDestroyOnLoad; every one
		// found after the first is destroyed.
		if(Application.loadedLevel == 0) {
			GameObject[] transferedGameObject = GameObject.FindGameObjectsWithTag("LevelSwitcher");
			for(int i=1; i<transferedGameObject.Length; i++) {
				Destroy (transferedGameObject[i]);
			}
		}
		
		if(Input.GetKeyDown (KeyCode.M)) {
			muted = !muted;
			if(muted == true) {
				AudioListener.volume = 0f;
			} else {
				// Unmuting rereads the saved Volume Level, which defaults to 100 and maps to a
				// listener volume of 1.
				volume_level = PlayerPrefs.GetInt ("Volume Level", 100);
				AudioListener.volume = (volume_level/100f);
			}
		}
		
		if(Input.GetKeyDown (KeyCode.F)) {
			Screen.fullScreen = !Screen.fullScreen;
			Screen.showCursor = !Screen.showCursor;
		}
		
		if(Input.GetKeyDown (KeyCode.G)) {
			filepath = Environment.GetFolderPath (Environment.SpecialFolder.Desktop);
			// The date and the 24-hour time give each shot its own name.
			timestamp = DateTime.Now.ToString ("yyyy-MM-dd-HH-mm-ss");
			Debug.Log (filepath + "/Screenshot-" + timestamp + ".png");
			Application.CaptureScreenshot (filepath + "/Screenshot-" + timestamp + ".png");
		}
		
		if(switching_level) {
			if(!loaded_level) {
				// fade_value rises by time_fade_out per second, so a rate of 1 covers the screen
				// in about a second while the volume falls by 0.8 per second.
				if(fade_value < 1f) {
					fade_value += time_fade_out * Time.deltaTime;
				}
				
				if(!muted && AudioListener.volume > 0f) {
					AudioListener.volume -= 0.8f * Time.deltaTime;
				}
				
				if(fade_value >= 1f) {
					// Leaving scene 0 starts a new run with default stats; leaving any scene
					// except 0 and 9 first saves the Player's current stats.
					if(Application.loadedLevel == 0) {
						gameScore = 0;
						continueCount = 3;
						playerHealth = 10;
						playerPower = 0;
					}
					
					if(Application.loadedLevel != 0 && Application.loadedLevel != 9) {
						gameScore = GameObject.FindGameObjectWithTag("Player").GetComponent<player>().GetScore();
					
						continueCount = GameObject.FindGameObjectWithTag("Player").GetComponent<player>().GetContinue();
						
						playerHealth = GameObject.FindGameObjectWithTag("Player").GetComponent<player>().GetHealth() ;
						playerPower = GameObject.FindGameObjectWithTag("Player").GetComponent<player>().GetPower();
					}
					
					Application.LoadLevel(level_to_load);
					// From the next frame on, the fade-in branch runs.
					loaded_level = true;
				}
			} else {
				fade_value -= time_fade_in * Time.deltaTime;
				
				// The saved stats are pushed into the Player on every fade-in frame, not just
				// once.
				if(Application.loadedLevel != 0) {
					GameObject.FindGameObjectWithTag("Player").GetComponent<player>().SetScore(gameScore);
					GameObject.FindGameObjectWithTag("Player").GetComponent<player>().SetContinue(continueCount);
					GameObject.FindGameObjectWithTag("Player").GetComponent<player>().SetHealth(playerHealth);
					GameObject.FindGameObjectWithTag("Player").GetComponent<player>().SetPower(playerPower);
				}
				
				// This runs after this frame's push, so from the next frame on the Player in scene
				// 7 receives 1 continue.
				if(Application.loadedLevel == 7) {
					continueCount = 1;
				}
				
				if(fade_value <= 0f) {
					switching_level = false;
					show_intro_image = false;
				} 
				if(!muted) {
					volume_level = PlayerPrefs.GetInt ("Volume Level", 100);
					if(AudioListener.volume < (volume_level/100f)) {
						AudioListener.volume += 0.8f * Time.deltaTime;
					}
				} else {
					AudioListener.volume = 0f;
				}
			}
		}
	}
	
	void OnGUI() {
		// A negative depth places this cover above GUI elements drawn at a higher depth, and a
		// fade_value of 0 makes it invisible.
		GUI.depth = -2;
		GUI.color = new Color(1f,1f,1f,fade_value);
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), fade_tex);
		
		if(show_intro_image) {
			GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), introImage);
		}
	}
	
	/// <summary>
	/// Only records the request; the actual switch happens over later Update frames. fade_out and
	/// fade_in are alpha changes per second.
	/// </summary>
	public void LoadLevel(int index, float fade_out, float fade_in) {
		loaded_level = false;
		 switching_level = true;
		 time_fade_out = fade_out;
		 time_fade_in = fade_in;
		 level_to_load = index;
	}
	
	public void SetScore(int amount) {
		gameScore = amount;
	}
	
	public int GetScore() {
		return gameScore;
	}
	
	public void SetPlayerType(int type) {
		playerType = type;
	}
	
	public int GetPlayerType() {
		return playerType;
	}
	
	public bool GetMuted() {
		return muted;
	}
}
