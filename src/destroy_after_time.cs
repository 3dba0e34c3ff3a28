using UnityEngine;

public class destroy_after_time : MonoBehaviour
{
	public float destroyTime;
	// Use this for initialization
	void Start ()
	{
		Destroy(gameObject, destroyTime);
	}
}
