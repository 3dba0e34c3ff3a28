/*
 * Runs the title menu as a state machine keyed by phase. Start adds three audio sources, restores
 * the saved volume, quality level and extra-stage flag, and sets the mute and fullscreen labels.
 * Update bobs the selection arrow and, while no text swap is running, reads keys for the current
 * phase, moving the arrow in fixed steps and changing phase. Each phase change sets menuString,
 * resets the timer and restarts SwitchMenu, which slides the text off, swaps it and slides it
 * back. Choices go to components on the object tagged LevelSwitcher, which stores ship type and
 * difficulty and loads levels.
 */
using UnityEngine;
using System.Collections;

public class title_screen : MonoBehaviour {
	public GUIText selectArrow;
	public GUIText copyright;
	public GUIText menu;
	public GUIText menuShadow;
	public GUIText mute;
	public GUIText fullscreen;
	public GUITexture bg1;
	public GUITexture bg2;
	
	public AudioClip bgMusic;
	public AudioClip menuBlip;
	public AudioClip triBlip;
	
	/// <summary>
	/// Index of the highlighted row, 0 at the top; each phase clamps it to its own row count.
	/// </summary>
	private int menuSelection;
	/// <summary>
	/// 0 main menu, 1 ship choice then difficulty, 2 ship choice then extra stage, 3 options, 4
	/// difficulty, 5 extra stage, 6 graphics, 7 volume.
	/// </summary>
	private int phase;
	/// <summary>
	/// Percent from 0 to 100, saved under "Volume Level".
	/// </summary>
	private int volumeLevel;
	/// <summary>
	/// Only the value 1 lets the extra stage start.
	/// </summary>
	private int extraEligible;
	/// <summary>
	/// Seconds since the last confirm; submenus ignore confirm until this exceeds 1, so a new menu
	/// cannot be confirmed within a second of opening.
	/// </summary>
	private float timer;
	private string menuString;
	/// <summary>
	/// True while SwitchMenu is sliding the text; Update ignores every key then.
	/// </summary>
	private bool switching;
	
	private AudioSource bgMusicSource;
	private AudioSource menuBlipSource;
	private AudioSource triBlipSource;

	// Use this for initialization
	void Start () {
		menuSelection = 0;
		phase = 0;
		switching = false;
		
		// Separate sources let the looping music and both blips play over each other.
		bgMusicSource = gameObject.AddComponent<AudioSource>();
		bgMusicSource.clip = bgMusic;
		bgMusicSource.loop = true;
		bgMusicSource.Play();
		
		menuBlipSource = gameObject.AddComponent<AudioSource>();
		menuBlipSource.clip = menuBlip;
		
		triBlipSource = gameObject.AddComponent<AudioSource>();
		triBlipSource.clip = triBlip;
		
		volumeLevel = 100;
		// The default of 100 is used only when no volume has been saved.
		volumeLevel = PlayerPrefs.GetInt( "Volume Level", volumeLevel );
		
		if( Screen.fullScreen ) {
			fullscreen.text = "F - Windowed";
			Screen.showCursor = false;
		}
		else {
			fullscreen.text = "F - Fullscreen";
		}
		
		// The scene must contain an object with this tag and a level_switcher on it, or this
		// lookup throws; mute state is read from there.
		GameObject levelSwitcher = GameObject.FindGameObjectWithTag( "LevelSwitcher" );
		bool isMuted = levelSwitcher.GetComponent<level_switcher>().GetMuted();
		
		if( isMuted ) {
			mute.text = "M - Unmute";
			// Muting zeroes the listener whatever the saved volume is.
			AudioListener.volume = 0f;
		}
		else {
			mute.text = "M - Mute";
		}
		
		// With no saved key this reads 0, so the extra stage stays locked.
		extraEligible = PlayerPrefs.GetInt( "Beat Without Dying" );
		
		// With no saved key this applies quality level 0.
		QualitySettings.SetQualityLevel( PlayerPrefs.GetInt( "Graphics Level" ) );
	}
	
	// Update is called once per frame
	void Update () {
		Transform tempTransform = selectArrow.transform;
		// Arrow x swings between 0.025 and 0.045 with a period of 2π/5, about 1.26 seconds.
		float tempPositionX = (0.01f * ( Mathf.Sin( 5 * Time.time ) ) ) + 0.035f;
		tempTransform.position = new Vector3( tempPositionX , selectArrow.transform.position.y, 2 );
		// The timer runs even during a text swap, so the 1-second lockout can pass while the text
		// slides.
		timer += Time.deltaTime;
		
		if( !switching ) {
			if ( phase == 0 ) {
				// Rows are 0.073 viewport units apart and up raises y; the main menu has rows 0 to
				// 3.
				if( Input.GetKeyDown( KeyCode.UpArrow ) && menuSelection > 0 ) {
					menuSelection--;
					selectArrow.transform.position += new Vector3( 0, 0.073f, 2 );
					menuBlipSource.Play();
				}
				
				if( Input.GetKeyDown( KeyCode.DownArrow ) && menuSelection < 3 ) {
					menuSelection++;
					selectArrow.transform.position -= new Vector3( 0, 0.073f, 2 );
					menuBlipSource.Play();
				}
				
				if( Input.GetKeyDown( KeyCode.Space ) || Input.GetKeyDown( KeyCode.Return ) ) {
					// Resetting here starts the 1-second lockout for the submenu being opened.
					timer = 0;
					switch( menuSelection ) {
						case 0:
							phase = 1;
							// Stopping by name before starting keeps only one slide running at a
							// time.
							StopCoroutine( "SwitchMenu" );
							StartCoroutine( "SwitchMenu" );
							menuString = "Ship 1\nShip 2";
							// From the top row at 0.522 the arrow steps down to 0.449.
							selectArrow.transform.position -= new Vector3( 0, 0.073f, 2 );
							menuSelection = 0;
							break;
						
						case 1:
							phase = 2;
							StopCoroutine( "SwitchMenu" );
							StartCoroutine( "SwitchMenu" );
							menuString = "Ship 1\nShip 2";
							menuSelection = 0;
							break;
						
						case 2:
							phase = 3;
							StopCoroutine( "SwitchMenu" );
							StartCoroutine( "SwitchMenu" );
							// The text is built now, so it shows the quality and volume in force
							// at this moment.
							menuString = "Graphics Level: " + QualitySettings.GetQualityLevel() + "\nVolume Level: " + volumeLevel + "%";
							selectArrow.transform.position = new Vector3( 0, 0.448f, 2 );
							menuSelection = 0;
							break;
						
						case 3:
							Application.Quit();
							break;
					}
					// The confirm sound plays for every main-menu choice, Quit included.
					triBlipSource.Play();
				}
			}
			
			if( phase == 1 ) {
				if( Input.GetKeyDown( KeyCode.UpArrow ) && menuSelection > 0 ) {
					menuSelection--;
					selectArrow.transform.position += new Vector3( 0, 0.073f, 2 );
					menuBlipSource.Play();
				}
				
				if( Input.GetKeyDown( KeyCode.DownArrow ) && menuSelection < 1 ) {
					menuSelection++;
					selectArrow.transform.position -= new Vector3( 0, 0.073f, 2 );
					menuBlipSource.Play();
				}
				
				if( Input.GetKeyDown( KeyCode.Space ) || Input.GetKeyDown( KeyCode.Return ) ) {
					if( timer > 1.0f ) {
						GameObject levelSwitcher = GameObject.FindGameObjectWithTag( "LevelSwitcher" );
						// Row 0 or 1 is passed on as the player type.
						levelSwitcher.GetComponent<level_switcher>().SetPlayerType( menuSelection );
						
						timer = 0;
						phase = 4;
						StopCoroutine( "SwitchMenu" );
						StartCoroutine( "SwitchMenu" );
						menuString = "Normal\nDifficult\nImpossible";
						menuSelection = 0;
						// The difficulty menu has three rows with the top one at 0.486.
						selectArrow.transform.position = new Vector3( 0, 0.486f, 2 );
						triBlipSource.Play();
					}
				}
			}
			
			if( phase == 2 ) {
				if( Input.GetKeyDown( KeyCode.UpArrow ) && menuSelection > 0 ) {
					menuSelection--;
					selectArrow.transform.position += new Vector3( 0, 0.073f, 2 );
					menuBlipSource.Play();
				}
				
				if( Input.GetKeyDown( KeyCode.DownArrow ) && menuSelection < 1 ) {
					menuSelection++;
					selectArrow.transform.position -= new Vector3( 0, 0.073f, 2 );
					menuBlipSource.Play();
				}
				
				if( Input.GetKeyDown( KeyCode.Space ) || Input.GetKeyDown( KeyCode.Return ) ) {
					if( timer > 1.0f ) {
						GameObject levelSwitcher = GameObject.FindGameObjectWithTag( "LevelSwitcher" );
						levelSwitcher.GetComponent<level_switcher>().SetPlayerType( menuSelection );
						
						timer = 0;
						phase = 5;
						StopCoroutine( "SwitchMenu" );
						StartCoroutine( "SwitchMenu" );
						// Phase 5 is entered either way; only the text and the later confirm check
						// depend on eligibility.
						if( extraEligible == 1 ) {
							menuString = "Start Extra Stage!";
						}
						else {
							menuString = "Beat the game\nwithout dying\nto continue!";
						}
						menuSelection = 0;
						selectArrow.transform.position = new Vector3( 0, 0.412f, 2 );
						triBlipSource.Play();
					}
				}
			}
			
			if( phase == 3 ) {
				if( Input.GetKeyDown( KeyCode.UpArrow ) && menuSelection > 0 ) {
					menuSelection--;
					selectArrow.transform.position += new Vector3( 0, 0.073f, 2 );
					menuBlipSource.Play();
				}
				
				if( Input.GetKeyDown( KeyCode.DownArrow ) && menuSelection < 1 ) {
					menuSelection++;
					selectArrow.transform.position -= new Vector3( 0, 0.073f, 2 );
					menuBlipSource.Play();
				}
				
				if( Input.GetKeyDown( KeyCode.Space ) || Input.GetKeyDown( KeyCode.Return ) ) {
					if( timer > 1.0f ) {
						timer = 0;
						
						switch( menuSelection ) {
							case 0:
								phase = 6;
								StopCoroutine( "SwitchMenu" );
								StartCoroutine( "SwitchMenu");
								
								string[] nameList = QualitySettings.names;
							  
 								menuString = "";
								
								// Writes one "n - name" line per quality level and no newline
								// after the last; names A and B give "0 - A\n1 - B".
								for( int n = 0; n < nameList.Length; n++) {
									if( n == nameList.Length-1 ) {
										menuString += n + " - " + nameList[n];
									}
									else {
										menuString += n + " - " + nameList[n] + "\n";
									}
								}
								
								selectArrow.transform.position = new Vector3( 0, 0.486f, 2 );
								menuSelection = 0;
								break;
							
							case 1:
								phase = 7;
								StopCoroutine( "SwitchMenu" );
								StartCoroutine( "SwitchMenu" );
								// Volume is changed by holding keys, so no row selection is used
								// here.
								menuString = "Up/Down Arrow Keys to Change Volume:\n" + volumeLevel + "%";
								selectArrow.transform.position = new Vector3( 0, 0.374f, 2 );
								menuSelection = 0;
								break;
						}
						triBlipSource.Play();
					}
				}
			}
			
			if( phase == 4 ) {
				if( Input.GetKeyDown( KeyCode.UpArrow ) && menuSelection > 0 ) {
					menuSelection--;
					selectArrow.transform.position += new Vector3( 0, 0.073f, 2 );
					menuBlipSource.Play();
				}
				
				if( Input.GetKeyDown( KeyCode.DownArrow ) && menuSelection < 2 ) {
					menuSelection++;
					selectArrow.transform.position -= new Vector3( 0, 0.073f, 2 );
					menuBlipSource.Play();
				}
				
				if( Input.GetKeyDown( KeyCode.Space ) || Input.GetKeyDown( KeyCode.Return ) ) {
					if( timer > 1.0f ) {
						timer = 0;
						GameObject levelSwitcher = GameObject.FindGameObjectWithTag( "LevelSwitcher" );
						
						// Each case passes the row, 0 to 2, as the difficulty, then loads level 1
						// with the same arguments.
						switch( menuSelection ) {
							case 0:
								levelSwitcher.GetComponent<game_difficulty>().SetDifficulty( menuSelection );
								levelSwitcher.GetComponent<level_switcher>().LoadLevel( 1, 1f, 1f );
								break;
							
							case 1:
								levelSwitcher.GetComponent<game_difficulty>().SetDifficulty( menuSelection );
								levelSwitcher.GetComponent<level_switcher>().LoadLevel( 1, 1f, 1f );
								break;
							
							case 2:
								levelSwitcher.GetComponent<game_difficulty>().SetDifficulty( menuSelection );
								levelSwitcher.GetComponent<level_switcher>().LoadLevel( 1, 1f, 1f );
								break;
						}
						triBlipSource.Play();
					}
				}
			}
			
			if( phase == 5 ) {
				if( Input.GetKeyDown( KeyCode.Space ) || Input.GetKeyDown( KeyCode.Return ) ) {
					if( timer > 1.0f && extraEligible == 1 ) {
						timer = 0;
						GameObject levelSwitcher = GameObject.FindGameObjectWithTag( "LevelSwitcher" );
						
						// The extra stage always uses difficulty 1 and loads level 7.
						levelSwitcher.GetComponent<game_difficulty>().SetDifficulty( 1 );
						levelSwitcher.GetComponent<level_switcher>().LoadLevel( 7, 1f, 1f );
						triBlipSource.Play();
					}
				}
			}
			
			if( phase == 6 ) {
				if( Input.GetKeyDown( KeyCode.UpArrow ) && menuSelection > 0 ) {
					menuSelection--;
					selectArrow.transform.position += new Vector3( 0, 0.073f, 2 );
					menuBlipSource.Play();
				}
				
				// Navigation stops at row 2, giving three selectable quality levels.
				if( Input.GetKeyDown( KeyCode.DownArrow ) && menuSelection < 2 ) {
					menuSelection++;
					selectArrow.transform.position -= new Vector3( 0, 0.073f, 2 );
					menuBlipSource.Play();
				}
				
				if( Input.GetKeyDown( KeyCode.Space ) || Input.GetKeyDown( KeyCode.Return ) ) {
					if( timer > 1.0f ) {
						timer = 0;
						
						// The level is applied and saved at once; the menu stays in phase 6.
						QualitySettings.SetQualityLevel( menuSelection );
						PlayerPrefs.SetInt( "Graphics Level", menuSelection );
						triBlipSource.Play();
					}
				}
			}
			
			if( phase == 7 ) {
				// GetKey fires every frame while held, so the volume moves one point per frame; at
				// 60 frames per second, 0 to 100 takes about 1.7 seconds.
				if( Input.GetKey( KeyCode.UpArrow ) && volumeLevel < 100 ) {
					volumeLevel++;
					menu.text = "Up/Down Arrow Keys to Change Volume:\n" + volumeLevel + "%";
					menuBlipSource.Play();
				}
				
				if( Input.GetKey( KeyCode.DownArrow ) && volumeLevel > 0 ) {
					volumeLevel--;
					menu.text = "Up/Down Arrow Keys to Change Volume:\n" + volumeLevel + "%";
					menuBlipSource.Play();
				}
				
				// Escape is accepted here too, so it saves the volume before the Escape handler
				// below returns to the main menu in the same frame.
				if( Input.GetKeyDown( KeyCode.Space ) || Input.GetKeyDown( KeyCode.Return ) || Input.GetKeyDown( KeyCode.Escape ) ) {
					if( timer > 1.0f ) {
						timer = 0;
					
						PlayerPrefs.SetInt( "Volume Level", volumeLevel );
						
						GameObject levelSwitcher = GameObject.FindGameObjectWithTag( "LevelSwitcher" );
						
						if( !levelSwitcher.GetComponent<level_switcher>().GetMuted() ) {
							// A level of 75 gives a listener volume of 0.75; while muted the level
							// is only saved.
							AudioListener.volume = volumeLevel / 100f;
						}
						Debug.Log( "Volume Level: " + volumeLevel / 100f );
						triBlipSource.Play();
					}
				}
			}
			
			// This runs after the phase handlers, so phase 7 has saved before the reset to the
			// four-row main menu with the arrow at 0.522.
			if( Input.GetKeyDown( KeyCode.Escape ) && phase > 0 ) {
				phase = 0;
				StopCoroutine( "SwitchMenu" );
				StartCoroutine( "SwitchMenu");
				menuString = "Play\nExtra\nOptions\nQuit";
				selectArrow.transform.position = new Vector3( 0, 0.522f, 2 );
				menuSelection = 0;
				triBlipSource.Play();
			}
			
			// Only the label toggles here; the listener volume is not touched.
			if ( Input.GetKeyDown( KeyCode.M ) ) {
				if( mute.text == "M - Mute" ) {
					mute.text = "M - Unmute";
				}
				else {
					mute.text = "M - Mute";
				}
				menuBlipSource.Play();
			}
			
			if ( Input.GetKeyDown( KeyCode.F ) ) {
				// The label is set from the opposite of the current fullscreen state.
				if( !Screen.fullScreen ) {
					fullscreen.text = "F - Windowed";
				}
				else {
					fullscreen.text = "F - Fullscreen";
				}
				menuBlipSource.Play();
			}
		}
	}

	// Switch out the text
	IEnumerator SwitchMenu() {
		switching = true;
		// The starting x is kept so the text can slide back to the same place.
		float menuStartX = menu.transform.position.x;
		float smoothFactor = 1.0f;
		
		// Moves left at one unit per second, scaled by frame time, until x drops below -0.2.
		while( menu.transform.position.x >= -0.2f ) {
			menu.transform.position += new Vector3( -Time.deltaTime * smoothFactor , 0, 2 );
			yield return null;
		}
		
		// The text is swapped only while it is off screen, and the shadow gets the same string.
		menu.text = menuString;
		menuShadow.text = menuString;
		
		while( menu.transform.position.x <= menuStartX ) {
			menu.transform.position += new Vector3( Time.deltaTime * smoothFactor , 0, 2 );
			yield return null;
		}
		
		// The last step overshoots the start, so x is snapped back to it exactly.
		menu.transform.position = new Vector3( menuStartX , menu.transform.position.y, 2 );
		
		switching = false;
	}
	
	// Bring the background scroll to a stop
	IEnumerator Background() {
		// Both backgrounds gain 0.5 speed per second until bg1 alone reaches 0; then both are set
		// to exactly 0.
		while( bg1.GetComponent<background_scroll>().GetSpeed() < 0 ) {
			bg1.GetComponent<background_scroll>().AddSpeed( 0.5f * Time.deltaTime );
			bg2.GetComponent<background_scroll>().AddSpeed( 0.5f * Time.deltaTime );
			yield return null;
		}
		
		bg1.GetComponent<background_scroll>().SetSpeed( 0f );
		bg2.GetComponent<background_scroll>().SetSpeed( 0f );
	}
}
