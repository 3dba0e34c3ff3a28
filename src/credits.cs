/*
 * Shows a credits screen that scrolls the credits text upward. Once the text passes y 1.15, the
 * credits fade out while the continue text fades in. When the continue text is fully opaque, Space
 * or Return asks the level switcher to load level 0.
 */
using UnityEngine;

public class credits : MonoBehaviour {

	public GUIText creditsText;
	public GUIText continueText;

	void Start () {
		continueText.text = "Thank you for playing the demo!\n\nIf you enjoyed the first three\nlevels, feel free to purchase the full\ngame!\n\n\n\n"+
							"Press Space to Continue!";
	}
	
	void Update () {

		// The scroll and fade stop once the continue text reaches full alpha.
		if(continueText.color.a < 1){
			creditsText.transform.position += new Vector3(0, 0.1f*Time.deltaTime, 0);
			
			if(creditsText.transform.position.y >= 1.15f){
				// At 0.5 alpha per second, the crossfade takes about two seconds.
				creditsText.color -= new Color(0, 0, 0, 0.5f*Time.deltaTime);
				continueText.color += new Color(0, 0, 0, 0.5f*Time.deltaTime);
			}
		}

		if(continueText.color.a >= 1){
			if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return)){
				// This needs an object tagged LevelSwitcher in the scene; otherwise the call below
				// fails on null.
				GameObject ls = GameObject.FindGameObjectWithTag("LevelSwitcher");
				ls.GetComponent<level_switcher>().LoadLevel(0, 0.5f, 0.5f);
			}
		}
	}
}
