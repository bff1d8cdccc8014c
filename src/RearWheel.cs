/*
 * Arrow keys push the wheel joint's motor speed up or down each frame, and with no key held the
 * speed coasts back toward zero.
 */
using UnityEngine;

public class RearWheel : MonoBehaviour {

    Thinksquirrel.Phys2D.WheelJoint2DExt rearWheel;

    void Start()
    {
        rearWheel = gameObject.GetComponent<Thinksquirrel.Phys2D.WheelJoint2DExt>();
    }

    void Update()
    {
        JointMotor2D motor = rearWheel.motor;

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            // Reversing subtracts an extra 100 so the direction flips quickly: a speed of 50 with
            // Left held becomes 50 - 100 - 10 = -60.
            if (motor.motorSpeed > 0)
            {
                motor.motorSpeed -= 100;
            }
            motor.motorSpeed -= 10;
        }

        if (Input.GetKey(KeyCode.RightArrow))
        {
            if (motor.motorSpeed < 0)
            {
                motor.motorSpeed += 100;
            }
            motor.motorSpeed += 10;
        }
        
        // Decay of 0.2 per frame applies while the rounded speed is nonzero, so speeds within ±0.5
        // stop changing.
        if(Mathf.Round(motor.motorSpeed ) > 0 )
        {
            motor.motorSpeed -= 0.2f;
        }
        else if (Mathf.Round(motor.motorSpeed) < 0)
        {
            motor.motorSpeed += 0.2f;
        }

        // JointMotor2D is a struct, so the edited copy must be assigned back to take effect.
        rearWheel.motor = motor;
    }
}
