/*
 * Logs each 3D collision on this body. When the other object is named Head and has a
 * ConfigurableJoint, it switches off that joint's z drive.
 */
using UnityEngine;

public class DriverBodyCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void OnCollisionEnter (Collision collision)
	{
		Debug.LogWarning("BODY Collision happened for: "+ collision.gameObject.name + " by "+ collision.collider.name);
		
		if (collision.gameObject.name == "Head")
		{
			ConfigurableJoint myJoint = collision.gameObject.GetComponent<ConfigurableJoint>();
			if (myJoint!=null)
			{
				// JointDrive is a struct, so the copy is edited and then assigned back.
				var zDrive = myJoint.zDrive;
				zDrive.mode = JointDriveMode.None;
				zDrive.maximumForce = 0f; 
				
				myJoint.zDrive = zDrive;


				foreach (ContactPoint contact in collision.contacts)
				{
				}
			}
		}
	}
}
