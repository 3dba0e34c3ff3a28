/*
 * Moves the object along its local up axis at a rate of speed units per second and wraps it back
 * up once it reaches y -0.5. Other code can read, set or add to the speed through the public
 * methods.
 */
using UnityEngine;

public class background_scroll : MonoBehaviour {
	
	public float speed;
	private Transform myTransform;

	void Start () {
		myTransform = gameObject.transform;
	}
	
	void Update () {
		myTransform.Translate(Vector3.up*speed*Time.deltaTime);

		if(myTransform.position.y <= -0.5f){
			// Carries the overshoot into the wrapped position, so no distance is lost: at y -0.6
			// the new y is 1.5 + (-0.1) = 1.4.
			myTransform.position = new Vector3(0.5f, 1.5f + (myTransform.position.y+0.5f), 0);
		}
	}

	public void AddSpeed(float amount){
		speed += amount;
	}

	public float GetSpeed(){
		return speed;
	}

	public void SetSpeed(float amount){
		speed = amount;
	}

}
