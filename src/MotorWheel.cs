/*
 * A wheel driven by torque through Move that records whether it is touching something. The contact
 * flag is cleared on any collision exit, even if other contacts remain.
 */
using UnityEngine;

public class MotorWheel : MonoBehaviour
{

    HingeJoint2D joint;
    public Rigidbody2D rig;

    public bool contact;

    void Start()
    {
        joint = gameObject.GetComponent<HingeJoint2D>();
        rig = gameObject.GetComponent<Rigidbody2D>();
    }

    public void Move(float speed)
    {
        // The sign of speed sets the spin direction.
        rig.AddTorque(speed);
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        contact = true;
    }

    void OnCollisionExit2D(Collision2D collisionInfo)
    {
        contact = false;
    }
}
