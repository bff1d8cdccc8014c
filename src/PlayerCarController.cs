using UnityEngine;

public class PlayerCarController : MonoBehaviour {

	float h;

	Vehicle2D _vehicle;

	bool moveForward;
	bool moveBackward;

	public int moveDirection;

	void Start () 
	{
	}

	// "forward" and "backward" controls should be buttons, not axes, for proper mobile input
	// Call this from a touch pad, or any other custom code as needed.
	public void doMoveForward()
	{
		moveForward = true;
	}

	public void doMoveBackward()
	{
		moveBackward = true;
	}

	/// <summary>
	/// Inputs are one-frame pulses: each doMove call lasts only until this Update clears it, so
	/// callers must repeat it every frame. Backward wins if both are set.
	/// </summary>
	void Update () 
	{


		if( moveBackward ) {
			moveDirection = -1;
		} else if( moveForward ) {
			moveDirection = 1;
		} else {
			moveDirection = 0;
		}

		vehicle.SetTorque( moveDirection );

		// reset controls
		moveForward = false;
		moveBackward = false;
	}

	void OnGUI()
	{
		GUI.Label( new Rect( 0f, 0f, 300f, 100f ), "md=" + moveDirection );
	}

	void FixedUpdate()
	{
		// Tilt is applied opposite to the drive direction.
		vehicle.SetTilt( -moveDirection );
	}

	public Vehicle2D vehicle { get {
			// find the vehicle component lazily.
			if( _vehicle == null ) {
				_vehicle = GetComponent<Vehicle2D>();
			}
			return _vehicle;
		} }
}
