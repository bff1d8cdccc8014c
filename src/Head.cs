/*
 * Ends the session when the rider's head hits anything outside the Wall layer, first widening its
 * hinge limits to -40..120 degrees.
 */
using UnityEngine;

public class Head : MonoBehaviour 
{
	public GameManager gm;
	
	private bool gameover;
	
	void OnCollisionEnter2D (Collision2D coll) 
	{
		if (!gameover && coll.gameObject.layer != LayerMask.NameToLayer("Wall"))
		{
			JointAngleLimits2D limits = GetComponent<HingeJoint2D>().limits;
			limits.min = -40;
			limits.max = 120;
			GetComponent<HingeJoint2D>().limits = limits;
			gameover = true;
			gm.gameOver();
		}
	}
    
}
