/*
 * Plays a boss warning: Start attaches an AudioSource and sets the countdown to the clip length,
 * then PlayWarning runs the flashing coroutine and destroys the object one second after that
 * countdown.
 */
using UnityEngine;
using System.Collections;

public class boss_warning : MonoBehaviour
{
	//params
	public AudioClip warningClip;
	public GUIText warningText;
	public GUIText warningTextShadow;

	//locals
	AudioSource warningSource;
	float timer;
	
	void Start () 
	{
		warningSource = gameObject.AddComponent<AudioSource>();
		warningSource.clip = warningClip;
		timer = warningClip.length;
	}
	
	public void PlayWarning()
	{
		StartCoroutine("FlashRed");
		Destroy(gameObject, timer + 1);
	}

	IEnumerator FlashRed()
	{
		warningText.text = "WARNING:\n————————\nINCOMING ENEMY!";
		warningTextShadow.text = "WARNING:\n————————\nINCOMING ENEMY!";
		warningSource.Play();
		// Pulse phase: alpha swings between 0 and 0.7 while the text and its shadow sway out of
		// step.
		while(timer >= 0.5)
		{
			timer -= Time.deltaTime;
			gameObject.GetComponent<GUITexture>().color = new Color(1,1,1, 0.35f * Mathf.Sin(6 * Time.time) + 0.35f);
			warningText.transform.position = new Vector3(0.5f + 0.02f * Mathf.Sin(2 * Time.time), 0.65f, 0);
			warningTextShadow.transform.position = new Vector3(0.5f + 0.02f * Mathf.Sin(2 * Time.time + 3), 0.636f, 0);
			yield return null;
		}
		// Under 0.5 s this stays true, so fading runs until the scheduled Destroy.
		while(timer < 0.5)
		{
			timer -= Time.deltaTime;
			gameObject.GetComponent<GUITexture>().color -= new Color(0,0,0, 0.5f*Time.deltaTime);
			warningText.color -= new Color(0, 0, 0, Time.deltaTime);
			warningTextShadow.color -= new Color(0, 0, 0, 1.5f*Time.deltaTime);
			yield return null;
		}
	}
	
}
