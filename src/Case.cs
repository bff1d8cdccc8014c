/*
 * Sets contact while a 2D collision with this object is ongoing.
 */
using UnityEngine;
public class Case : MonoBehaviour {
	public bool contact;
	void Update () {

	}
	private void OnCollisionEnter2D(Collision2D coll)
	{
		contact = true;
	}
	private void OnCollisionExit2D(Collision2D collisionInfo)
	{

		contact = false;
	}
}
