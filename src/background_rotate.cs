/*
 * Bobs the GUI texture up and down by up to three pixels, following a sine of the elapsed time.
 */
using UnityEngine;

public class background_rotate : MonoBehaviour {
		
	void Start () {
	
	}
	
	void Update () {
		gameObject.guiTexture.pixelInset = new Rect(0, 3*Mathf.Sin(3*Time.time), 1, 1);
	}
}
