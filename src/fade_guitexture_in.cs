/*
 * Changes a GUITexture's alpha by 0.01 each frame, up when fadeIn is set, otherwise down.
 */
using UnityEngine;

public class fade_guitexture_in : MonoBehaviour
{
	public bool fadeIn = false;
	
	// Update is called once per frame
	void Update ()
	{
		if(fadeIn){
			gameObject.GetComponent<GUITexture>().color += new Color(0,0,0,.01f);
		}else{
			gameObject.GetComponent<GUITexture>().color += new Color(0,0,0,-.01f);
		}
	}
}
