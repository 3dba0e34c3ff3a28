/*
 * Destroys its game object destroyAfter seconds after the object starts.
 */
using UnityEngine;

public class destroy : MonoBehaviour {
	
	public float destroyAfter;

	void Start () {
		Destroy(gameObject, destroyAfter);
	}
}
