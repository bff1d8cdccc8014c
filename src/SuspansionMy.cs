/*
 * Acts as a 2D spring between this body and its SusBot child, pushing them apart along
 * transform.up by an amount shaped by Curve, and lets arrow keys drive SusBot's hinge motor
 * through Move.
 */
using UnityEngine;

[System.Serializable]
public class SuspansionMy : MonoBehaviour {
	private GameObject botSus;
	private SliderJoint2D slider;
	public float distance;

	public AnimationCurve Curve;
	public int Force;
	public GameObject wheel;
	private float force;
	public float zeroforce;
	public bool antiOscilation;
	public bool engineConnection;

	// test. Motor
	public float maxAngularVel = 10.0f;
	public float maxTorque = 100.0f;
	private JointMotor2D motor = new JointMotor2D();
	// ---

	// Use this for initialization
	void Start () {
		botSus = transform.FindChild("SusBot").gameObject;
		slider = this.gameObject.GetComponent<SliderJoint2D>();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		Vector2 relativeVelocity = rigidbody2D.velocity - botSus.rigidbody2D.velocity;
		distance = (this.transform.position-botSus.transform.position).magnitude;
		// Compression runs from 1 when the two bodies coincide to 0 at the full slider range; with
		// limits 0 to 2 and distance 0.5 the curve is read at 0.75.
		force = Curve.Evaluate(1 - distance / (slider.limits.max - slider.limits.min));

		rigidbody2D.AddForce(this.transform.up * ((zeroforce + force) * Force));
		botSus.rigidbody2D.AddForce(-this.transform.up * ((zeroforce + force) * Force));

		if (antiOscilation) {
			// Removes a fifth of the relative velocity from each side to damp bouncing.
			rigidbody2D.velocity -= relativeVelocity / 5f;
			botSus.rigidbody2D.velocity += relativeVelocity / 5f;
		}
	}

	public void Move(float speed)
	{
		motor.maxMotorTorque = 10000.0f;

		if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow))
		{
			if (Input.GetKey(KeyCode.LeftArrow))
			{
				motor.motorSpeed = speed;
			}
			
			// Checked after the left key, so with both held the right key's negative speed wins.
			if (Input.GetKey(KeyCode.RightArrow))
			{
				motor.motorSpeed = -speed;
			}			
			botSus.GetComponent<HingeJoint2D>().useMotor = true;
		}
		else
		{
			botSus.GetComponent<HingeJoint2D>().useMotor = false;	
		}
		// JointMotor2D is a struct, so the joint gets a copy, handed over once motorSpeed is set.
		botSus.GetComponent<HingeJoint2D>().motor = motor;
	}
}
