/*
 * Spawns two expanding circles from invertObject, parented to the main camera, then removes them
 * and itself once the first passes scale 50.
 */
using UnityEngine;

public class invert_circle_out : MonoBehaviour 
{
	//params
	public GameObject invertObject;

	//locals
	GameObject[] circle_go;

	void Start () 
	{
		circle_go = new GameObject[2];
		circle_go[0] = Instantiate(invertObject, transform.position, Quaternion.identity) as GameObject;
		circle_go[0].transform.localEulerAngles = new Vector3(-90, 0, 0);
		circle_go[0].transform.localScale = new Vector3(3, 1, 1);
		circle_go[0].transform.parent = Camera.main.transform;
	}
	
	void Update ()
	{
		// Grows 12 per second on x and z, so from 3 it passes 50 after about 3.9 s.
		circle_go[0].transform.localScale += new Vector3(12 * Time.deltaTime, 0, 12 * Time.deltaTime);
		if(circle_go[1])
		{
			circle_go[1].transform.localScale += new Vector3(15 * Time.deltaTime, 0, 15 * Time.deltaTime);
		}
		// Spawns the second circle once the first passes 4, about 0.08 s in, starting at zero and
		// growing faster.
		if(circle_go[0].transform.localScale.x > 4.0f && !circle_go[1])
		{
			circle_go[1] = Instantiate(invertObject, transform.position, Quaternion.identity) as GameObject;
			circle_go[1].transform.parent = Camera.main.transform;
			circle_go[1].transform.localEulerAngles = new Vector3(-90, 0, 0);
			circle_go[1].transform.localScale = new Vector3(0, 1, 0);
		}
		if(circle_go[0].transform.localScale.x > 50.0f)
		{
			Destroy(circle_go[0]);
			Destroy(circle_go[1]);
			Destroy(gameObject);
		}
	}
}
