/*
 * Moves the object with the arrow keys at 6 units per second, or at 2.5 while Left Shift is held.
 * Each direction only moves while the object is inside its bound.
 */
using UnityEngine;

public class test_movement : MonoBehaviour {
	
	private Transform myTransform;
	private float moveSpeed;

	void Start () {
		myTransform = gameObject.transform;
		moveSpeed = 6f;
	}
	
	void Update () {

		// The bound is checked before the step, so one frame's move can carry the object slightly
		// past it.
		if(Input.GetKey(KeyCode.UpArrow)){ if(myTransform.position.y <= 4){myTransform.Translate(Vector3.up*moveSpeed*Time.deltaTime);} }
		if(Input.GetKey(KeyCode.DownArrow)){ if(myTransform.position.y >= -4.25f){myTransform.Translate(Vector3.down*moveSpeed*Time.deltaTime);} }
		if(Input.GetKey(KeyCode.LeftArrow)){ if(myTransform.position.x >= -3.2f){myTransform.Translate(Vector3.left*moveSpeed*Time.deltaTime);} }
		if(Input.GetKey(KeyCode.RightArrow)){ if(myTransform.position.x <= 3.2f){myTransform.Translate(Vector3.right*moveSpeed*Time.deltaTime);} }

		// The speed is set after moving, so pressing or releasing Shift takes effect from the next
		// frame.
		if(Input.GetKey(KeyCode.LeftShift)){
			moveSpeed = 2.5f;
		}else{
			moveSpeed = 6f;
		}
	
	}
}
