/*
 * Turns a value into a needle angle and swings the arrow child toward it at a fixed rate each
 * frame.
 */
using UnityEngine;

public class Speedometr : MonoBehaviour {

	public static int COUNT = 10000;
	private const float MIN_ROTATION = 150.0f;
	private const float MAX_ROTATION = -150.0f;
	private const float SPEED_ARROW = 300.0f;

	private float targetRotation;
	private GameObject arrow;

	// Use this for initialization
	void Start () {
		arrow = transform.Find ("arrow").gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		float speedCounter = SPEED_ARROW * Time.deltaTime;
		float zAngle;

		// have to because of quaternions
		if (arrow.transform.rotation.eulerAngles.z < 180)
		{
			zAngle = arrow.transform.rotation.eulerAngles.z;
		}
		else
		{
			// Euler z past 180 is made negative so it compares with the signed target, e.g. 350
			// becomes -10.
			zAngle = -(360 - arrow.transform.rotation.eulerAngles.z);
		} // zAngle has range [-150.0f; 150.0f}

		// Snaps to the target once it is nearer than one frame's step, so the needle does not
		// overshoot and jitter around it.
		if (speedCounter > Mathf.Abs(targetRotation - zAngle))
		{
			arrow.transform.rotation = Quaternion.Euler(new Vector3(0,0,targetRotation));
		}
		else
		{
			Vector3 newEulerAngles = arrow.transform.rotation.eulerAngles;

			if (targetRotation > zAngle)
			{
				newEulerAngles.z+=speedCounter;
			}
			else
			{
				newEulerAngles.z-=speedCounter;
			}

			arrow.transform.rotation = Quaternion.Euler(newEulerAngles);
		}
	}

	public void SetValue(float value)
	{
		float rotatePerUnitSpeed = (Mathf.Abs(MIN_ROTATION) + Mathf.Abs(MAX_ROTATION)) / COUNT;
		// Spreads COUNT units over 300 degrees, 0.03 each at the default 10000: value 0 gives 150,
		// 5000 gives 0 and 10000 gives -150.
		targetRotation = MIN_ROTATION - rotatePerUnitSpeed * value;
	}
}
