/*
 * Moves a GUIText's alpha by 0.01 every frame, up when fadeIn is set and down otherwise; Reset
 * returns it to white at alpha 0 or 1.
 */
using UnityEngine;

public class fade_guitext_in : MonoBehaviour
{
	public bool fadeIn = false;

	// Update is called once per frame
	void Update ()
	{
		if(fadeIn){
			gameObject.GetComponent<GUIText>().color += new Color(0,0,0,.01f);
		}else{
			gameObject.GetComponent<GUIText>().color += new Color(0,0,0,-.01f);
		}
	}

	public void Reset()
	{
		if(fadeIn){
			gameObject.GetComponent<GUIText>().color = new Color(1,1,1,0);
		}else{
			gameObject.GetComponent<GUIText>().color = new Color(1,1,1,1);
		}
	}
}
