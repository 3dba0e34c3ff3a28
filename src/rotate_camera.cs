using UnityEngine;

public class rotate_camera : MonoBehaviour {
	
	//Public Float Variables
	public float speed;
	public float angle;
	
	//Game Objects
	private GameObject gameLogic;

	// Use this for initialization

	void Start ()
	{
		// Scenes 1-7 are gameplay scenes with a "GameLogic" object holding pause_system. The
		// camera stops spinning while that scene is paused.
		if (Application.loadedLevel > 0 && Application.loadedLevel < 8)
		{
			gameLogic = GameObject.FindGameObjectWithTag("GameLogic");
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (Application.loadedLevel > 0 && Application.loadedLevel < 8)
		{
			if (gameLogic.GetComponent<pause_system>().GetPaused() == false)
			{
				angle += speed * Time.deltaTime;
				transform.localEulerAngles = new Vector3(angle, angle, angle);
			}
		}
		else
		{
			// Outside scenes 1-7 there is no pause check, so the camera always spins.
			angle += speed * Time.deltaTime;
			transform.localEulerAngles = new Vector3(angle, angle, angle);
		}
	}
}
