/*
 * Releases this object's hinge joint the first time it collides with anything not on the "Wall"
 * layer, so it hangs until then.
 */
using UnityEngine;

public class ItemCar : MonoBehaviour
{

    HingeJoint2D joint;

    void Start()
    {
        joint = gameObject.GetComponent<HingeJoint2D>();
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.layer != LayerMask.NameToLayer("Wall"))
        {
            joint.enabled = false;
        }
    }

}
