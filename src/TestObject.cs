/*
 * Reads keyboard or touch each physics step and rolls the body with torque and a small sideways
 * force in that direction.
 */
using UnityEngine;

public class TestObject : MonoBehaviour {

	private int moveDirection = 0;
	public float torquePower = 1f;


	// Use this for initialization
	void Start () {
	
	}
	
	// FixedUpdate runs once per physics step, whatever the frame rate
	void FixedUpdate () {
		checkInput ();

		rigidbody2D.AddTorque (-moveDirection * torquePower);
		rigidbody2D.AddForce (new Vector2 (moveDirection, 0));
	}

	void checkInput ()
	{
		if (Input.GetKey (KeyCode.RightArrow)) {
			moveDirection = 1;	
		} else if (Input.GetKey (KeyCode.LeftArrow)) {
			moveDirection = -1;	
		} else {
			moveDirection = 0;
		}

		// Touches are checked last, so one at either screen edge overrides the keys.
		checkTouchScreen ();
	}

	void checkTouchScreen()
	{
		if (Input.touches.Length == 0) {
			return;	
		}

		// Only the first touch in the outer 30% on either side counts; touches in the middle
		// change nothing.
		foreach (Touch touch in Input.touches) {
			if (touch.position.x < Screen.width * 0.3f)
			{
				moveDirection = -1;
				return;
			}

			if (touch.position.x > Screen.width * 0.7f)
			{
				moveDirection = 1;
				return;
			}
		}
	}
}
