/*
 * Shows frames per second in a GUIText, recomputed once per updateInterval of real time.
 */
using UnityEngine;

public class fps_counter : MonoBehaviour
{
	
	public float updateInterval = 0.5f;
	private float lastInterval;
	private int frames;
	private float fps;
	// Use this for initialization
	void Start ()
	{
		lastInterval=Time.realtimeSinceStartup;
		frames = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		if (timeNow > lastInterval + updateInterval)
		{
			// Example: 30 frames over 0.52 seconds gives 57.7, shown as 58.
			fps = frames / (timeNow - lastInterval);
			gameObject.GetComponent<GUIText>().text = Mathf.RoundToInt(fps).ToString();
			frames = 0;
			lastInterval = timeNow;
		}
	}
}
