/*
 * Makes a 3D head joint go limp on collision. Unless GOD_MODE is set, it logs the hit and, if a
 * ConfigurableJoint is present, sets its z and angular YZ drives to no mode and zero force so they
 * stop holding the head.
 */
using UnityEngine;

public class HeadManager : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (!GameSettings.GOD_MODE)
        {
            Debug.LogWarning(">>>HEAD<<< Collision happened for: " + collision.gameObject.name + " by " +    collision.collider.name);
            ConfigurableJoint configurableJoint = this.gameObject.GetComponent<ConfigurableJoint>();
            if (configurableJoint != null)
            {
                JointDrive zDrive = configurableJoint.zDrive;
                zDrive.mode = JointDriveMode.None;
                zDrive.maximumForce = 0f;
                configurableJoint.zDrive = zDrive;
                JointDrive angularYZDrive = configurableJoint.angularYZDrive;
                angularYZDrive.mode = JointDriveMode.None;
                angularYZDrive.maximumForce = 0f;
                configurableJoint.angularYZDrive = angularYZDrive;
            }
        }
    }
}
