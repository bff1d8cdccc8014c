/*
 * Builds a tunable 2D car from named scene objects joined by physics joints. Start caches the two
 * main wheels, their suspension sliders and the case body, collects the extra wheels listed in the
 * inspector, and applies wheel friction. The drive calls push each wheel motor only while its
 * angular speed is below CarSpeed, with each non-rear wheel scaled by a 0–10 drive share, and then
 * apply torque to the case. In test mode an on-screen panel rewrites the sizes, anchors, masses,
 * pitch, weight and suspension on every GUI pass. Otherwise the values are applied once from the
 * stored level config. Extra wheels are matched by index across wheels, wheelsConfig, wheelsMotor
 * and wheels4WD.
 */
using UnityEngine;
using System.Collections.Generic;

public class Car : MonoBehaviour 
{
	/// <summary>
	/// Full drive level. UpdatePropertiesForlvl gives it to the front wheel of TYPE_3, and
	/// SaveStartValue and SaveEndValue divide by it.
	/// </summary>
	private const int MAX_LVL_4WD = 10;

	private const float COF_FOR_FRICTION = 1.0F;
	private const float COF_FOR_SPEED = 1.0F;
	/// <summary>
	/// Range of the CarSpeed slider in the test panel.
	/// </summary>
	private const float START_SPEED = 100.0F;
	private const float MAX_SPEED = 900F;

	private const float COF_FOR_SUSPENSION = 8.0F;
	private const float COF_FOR_4WD = 4.5F;

	/// <summary>
	/// Slider ranges for wheel sprite scale, hinge anchor x and wheel mass. They are shared by the
	/// main and extra wheels.
	/// </summary>
	private const float MIN_SIZE_WHEEL = 1.0F;
	private const float MAX_SIZE_WHEEL = 5.0F;
	private const float MIN_ANCHOR = -8.5F;
	private const float MAX_ANCHOR = 8.5F;
	private const float MIN_WHEEL_MASS = 1.0F;
    private const float MAX_WHEEL_MASS = 15.0F;

	/// <summary>
	/// The pitch slider runs from -2 at its left end to -8 at its right end. The value becomes the
	/// y of the case hinge anchors.
	/// </summary>
	private const float MIN_CASE_PITCH = -2.0F;
	private const float MAX_CASE_PITCH = -8.0F;
	private const float MIN_CASE_WEIGHT = 5.0F;
	private const float MAX_CASE_WEIGHT = 30.0F;
	/// <summary>
	/// Pixel sizes that changeCaseWidth and changeCaseHeight reach at levels 0 and 10.
	/// </summary>
	private const float MIN_CASE_WIDTH = 450.0F;
	private const float MAX_CASE_WIDTH = 2000.0F;
	private const float MIN_CASE_HEIGHT = 150.0F;
	private const float MAX_CASE_HEIGHT = 740.0F;

	private const float MAX_TORGUE = 1000.0F;

	/// <summary>
	/// Wheel friction at level 0 and at level 10. Levels in between are interpolated linearly.
	/// </summary>
	private const float MIN_FRICTION = 0.5f;
	private const float MAX_FRICTION = 1.0F;

	/// <summary>
	/// The suspension slider limits always keep this min. Only the max moves with the level.
	/// </summary>
	private const float MIN_SUSPENSION = -0.5f;
	private const float MAX_SUSPENSION = 0.5f;

	private SuspansionMy backSuspension;
	private SuspansionMy frontSuspension;

	private GameObject frontWheel;
	private MotorWheel frontWheelMotor;
	private tk2dSprite frontWheelSprite;
	private CircleCollider2D frontWheelCollider;

	private GameObject rearWheel;  
	private tk2dSprite rearWheelSprite; 
	private CircleCollider2D rearWheelCollider;
	private MotorWheel rearWheelMotor;

	private Rigidbody2D carCaseRigidbody;
	private UISprite carCaseSprite; 
	private BoxCollider2D carCaseCollider;

	private PhysicsMaterial2D wheelMatherial;

	/// <summary>
	/// Values sampled at Start from the scene as built.
	/// </summary>
	private float startMass;
	private float startAnchorFront;
	private float startAnchorRear;
	private float startMassRearWheel;
	private float startMassFrontWheel;	

	/// <summary>
	/// Rear wheel collider radius and sprite scale at Start. Their ratio converts any sprite scale
	/// into a collider radius for every wheel.
	/// </summary>
	private float startWheelColliderSize;
	private float startWheelScale;

	/// <summary>
	/// Tuning values. In test mode the sliders drive them and OnGUI applies them on every pass;
	/// otherwise UpdatePropertiesForlvl applies them once.
	/// </summary>
	public float RearWheelSizeValue = 2.0F;
	public float FrontWheelSizeValue = 2.0F;
	public float RearWheelAnchor = 3.0F;
	public float FrontWheelAnchor = 7.0F;
	public float RearWheelMass = 1.0F;
	public float FrontWheelMass = 1.0F;
	public float CasePitch = 5.9F;
	public float CaseWeight = 2.5F;
	/// <summary>
	/// Cap on each wheel's absolute angular velocity while driving. In test mode it is also the
	/// motor speed.
	/// </summary>
	public float CarSpeed = 5F;
	public float CarTorgue = 1F;
	/// <summary>
	/// Front wheel's share of CarSpeed in test mode, from 0 to 10: 5 gives half speed.
	/// </summary>
	public float _4WD = 5;

	public float Suspension = 2.0F;

	public float WheelFriction = 5;

	private bool showInfo = false;

	/// <summary>
	/// Ends of the level range. A value at level L is start + (end - start) * L / 10, so start 100,
	/// end 900 and L 5 give 500.
	/// </summary>
	public float startSpeed;
	public float startSuspension;
	public float startFriction = 0.2f;
	public float start4WD = 2;
	
	public float endSpeed;
	public float endSuspension;
	public float endFriction = 0.2f;
	public float end4WD = 2;

	/// <summary>
	/// Upgrade levels from 0 to 10, filled from CarConfig when testMode is off.
	/// </summary>
	public float speedLvl;
	public float suspensionLvl;
	public float frictionLvl;
	public float _4WDLvl;

	public CarConfig.Type typeofCar;

	public int price = 1000;

	/// <summary>
	/// Extra suspension objects. Each has a SusBot/wheel child that carries the motor, the sprite
	/// and the collider.
	/// </summary>
	public List<GameObject> wheels;
	public List<WheelConfig> wheelsConfig;
	public List<MotorWheel> wheelsMotor;
	/// <summary>
	/// Drive share from 0 to 10 for each extra wheel, at the same index as in wheels.
	/// </summary>
	public List<float> wheels4WD;

	public bool testMode = true;

	/// <summary>
	/// Edited in the test panel's text field, which caps it at 25 characters.
	/// </summary>
	private string carId = "_00";

	/// <summary>
	/// The lists are created before fillWheelList, which appends to them. Objects are looked up by
	/// their scene names, so renaming "case", "front wheel", "rear wheel" or the suspension objects
	/// breaks setup.
	/// </summary>
	private void Start () 
	{
		// Only fillWheelList and CreateWheel fill these two lists. wheels and wheels4WD come from
		// the inspector.
		wheelsConfig = new List<WheelConfig>();
		wheelsMotor = new List<MotorWheel>();

		fillWheelList();

		backSuspension = GameObject.Find("BackSuspension").GetComponent<SuspansionMy>();
		frontSuspension = GameObject.Find("FrontSuspension").GetComponent<SuspansionMy>();

		frontWheel = GameObject.Find("front wheel").gameObject;
		rearWheel = GameObject.Find("rear wheel").gameObject;

		rearWheelMotor = rearWheel.GetComponent<MotorWheel>();
		frontWheelMotor = frontWheel.GetComponent<MotorWheel>();

		wheelMatherial = frontWheel.GetComponent<CircleCollider2D>().sharedMaterial;

		carCaseRigidbody = this.gameObject.transform.Find("case").GetComponent<Rigidbody2D>();
		carCaseSprite = this.gameObject.transform.Find("case").GetComponent<UISprite>();
		carCaseCollider = this.gameObject.transform.Find("case").GetComponent<BoxCollider2D>();

		startMass = carCaseRigidbody.mass;

		startMassRearWheel = rearWheel.rigidbody2D.mass;
		startMassFrontWheel = frontWheel.rigidbody2D.mass;

		rearWheelSprite = rearWheel.GetComponent<tk2dSprite>();
		rearWheelCollider = rearWheel.GetComponent<CircleCollider2D>();

		// Only the rear wheel is sampled. The same radius-to-scale ratio later sizes the front and
		// extra wheels.
		startWheelColliderSize = rearWheelCollider.radius;
		startWheelScale = rearWheelSprite.scale.x;

		frontWheelSprite = frontWheel.GetComponent<tk2dSprite>();
		frontWheelCollider = frontWheel.GetComponent<CircleCollider2D>();


		// Objects on the Car layer pass through each other, so the wheels, suspensions and case do
		// not collide among themselves.
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Car"), LayerMask.NameToLayer("Car"));

		// This runs before UpdatePropertiesForlvl assigns frictionLvl from the config, so it uses
		// the value frictionLvl already holds.
		changeWheelFriction(frictionLvl);	

		if (!testMode)
		{
			UpdatePropertiesForlvl();
		}
	}

	private void FixedUpdate () 	
	{
    }
	
	/// <summary>
	/// Positive motor speed with negative case torque. doMoveForward mirrors it. A wheel's motor is
	/// pushed only while its absolute angular velocity is under CarSpeed, which acts as a speed
	/// cap. In level mode, start 100, end 900, speedLvl 5 and _4WDLvl 4 give the rear wheel 500 and
	/// the front wheel 200.
	/// </summary>
	public void doMoveBackward()
	{
		if (testMode)
		{
			if (Mathf.Abs(rearWheelMotor.rig.angularVelocity) < CarSpeed)
			{
				rearWheelMotor.Move(CarSpeed);
			}

			if (Mathf.Abs(frontWheelMotor.rig.angularVelocity) < CarSpeed)
			{
				frontWheelMotor.Move(CarSpeed * (_4WD / 10) );
			}

			// The loop is bounded by wheels.Count but reads wheelsMotor and wheels4WD, so each
			// needs at least that many entries.
			for (int i = 0; i < wheels.Count; i++)
			{
				if (Mathf.Abs(wheelsMotor[i].rig.angularVelocity) < CarSpeed)
				{
					wheelsMotor[i].Move(CarSpeed * (wheels4WD[i] / 10));
				}
			}
		}
		else
		{
			if (Mathf.Abs(rearWheelMotor.rig.angularVelocity) < CarSpeed)
			{
				rearWheelMotor.Move(startSpeed + (endSpeed - startSpeed) * (speedLvl / 10));
			}
			
			if (Mathf.Abs(frontWheelMotor.rig.angularVelocity) < CarSpeed)
			{
				frontWheelMotor.Move((startSpeed + (endSpeed - startSpeed) * (speedLvl / 10)) * (_4WDLvl / 10));
			}
			
			for (int i = 0; i < wheels.Count; i++)
			{
				if (Mathf.Abs(wheelsMotor[i].rig.angularVelocity) < CarSpeed)
				{
					wheelsMotor[i].Move((startSpeed + (endSpeed - startSpeed) * (speedLvl / 10)) * (wheels4WD[i] / 10));
				}
			}
		}

		// The torque is applied on every call, even when every wheel is already at the cap.
		carCaseRigidbody.AddTorque(-CarTorgue);
	}

	/// <summary>
	/// Same as doMoveBackward with every motor speed and the torque negated.
	/// </summary>
	public void doMoveForward()
	{
		if (testMode)
		{
			if (Mathf.Abs(rearWheelMotor.rig.angularVelocity) < CarSpeed)
			{
				rearWheelMotor.Move(-CarSpeed);
			}
			
			if (Mathf.Abs(frontWheelMotor.rig.angularVelocity) < CarSpeed)
			{
				frontWheelMotor.Move(-CarSpeed * (_4WD / 10) );
			}
			
			for (int i = 0; i < wheels.Count; i++)
			{
				if (Mathf.Abs(wheelsMotor[i].rig.angularVelocity) < CarSpeed)
				{
					wheelsMotor[i].Move(-CarSpeed * (wheels4WD[i] / 10));
				}
			}
		}
		else
		{
			if (Mathf.Abs(rearWheelMotor.rig.angularVelocity) < CarSpeed)
			{
				rearWheelMotor.Move(-(startSpeed + (endSpeed - startSpeed) * (speedLvl / 10)));
			}
			
			if (Mathf.Abs(frontWheelMotor.rig.angularVelocity) < CarSpeed)
			{
				frontWheelMotor.Move(-((startSpeed + (endSpeed - startSpeed) * (speedLvl / 10)) * (_4WDLvl / 10)));
			}
			
			for (int i = 0; i < wheels.Count; i++)
			{
				if (Mathf.Abs(wheelsMotor[i].rig.angularVelocity) < CarSpeed)
				{
					wheelsMotor[i].Move(-((startSpeed + (endSpeed - startSpeed) * (speedLvl / 10)) * (wheels4WD[i] / 10)));
				}
			}	
		}

		carCaseRigidbody.AddTorque(CarTorgue);
	}

	/// <summary>
	/// For each extra wheel, stores its motor and builds a config from the case hinge whose
	/// connected body is the wheel's root. A config is added once per matching hinge, so each wheel
	/// needs exactly one such hinge to keep wheelsConfig aligned with wheels.
	/// </summary>
	private void fillWheelList()
	{
		HingeJoint2D[] joints= GameObject.Find("case").GetComponents<HingeJoint2D>();		

		foreach (GameObject wheel in wheels)
		{
			GameObject tempWheel = wheel.transform.Find("SusBot").Find("wheel").gameObject;
			wheelsMotor.Add(tempWheel.GetComponent<MotorWheel>());

			foreach (HingeJoint2D hinge in joints)
			{
				if (hinge.connectedBody == wheel.rigidbody2D)
				{	
            		WheelConfig tempConfig = new WheelConfig();
					tempConfig.anchor_x = hinge.anchor.x;
					// Size is stored as the sprite's x scale, the same unit that
					// changeSimpleWheelSize writes back.
					tempConfig.size = tempWheel.GetComponent<tk2dSprite>().scale.x;
					tempConfig.mass = tempWheel.rigidbody2D.mass;

					wheelsConfig.Add(tempConfig);
            	}
			}   					
		}
	}

	/// <summary>
	/// Reads the saved levels for typeofCar. CarSpeed is set to the interpolated level speed, so
	/// the speed cap in the drive methods matches the speed the motors are given.
	/// </summary>
	private void UpdatePropertiesForlvl()
	{
		CarConfig autoConfig = GameData.Get().GetCarByType(typeofCar);
		speedLvl = autoConfig.engineLvl;
		suspensionLvl = autoConfig.suspensionLvl;
		frictionLvl = autoConfig.wheelsLvl;

		CarSpeed = startSpeed + (endSpeed - startSpeed) * (speedLvl / 10);
		Debug.Log(CarSpeed);
		// TYPE_3 gives the front wheel full drive and every extra wheel the config's 4WD level.
		// Other types take the front level from the config and keep wheels4WD as set in the
		// inspector.
		if (typeofCar != CarConfig.Type.TYPE_3)
		{
			_4WDLvl = autoConfig._4WDLvl;
		}
		else
		{
			_4WDLvl = MAX_LVL_4WD;
			
			for (int i = 0; i < wheels4WD.Count; i++)
			{
				wheels4WD[i] = autoConfig._4WDLvl;
			}
		}

		// Suspension follows the level. The remaining calls apply the public tuning fields as they
		// stand, with no level mapping.
		changeSuspension(suspensionLvl);
		changeRearWheelMass(RearWheelMass);
		changeFrontWheelMass(FrontWheelMass);
		changeRearWheelSize(RearWheelSizeValue);
		changeFrontWheelSize(FrontWheelSizeValue);
		changeRearWheelAnchor(RearWheelAnchor);
		changeFrontWheelAnchor(FrontWheelAnchor);
		changeCasePitch(CasePitch);
		changeCaseWeight(CaseWeight);
	}

	/// <summary>
	/// Unity can call this several times a frame. Each slider both draws and returns its new value.
	/// The change calls at the end sit outside showInfo, so the main values are reapplied even
	/// while the panel is hidden.
	/// </summary>
	private void OnGUI()
	{
		if (testMode)
		{
			showInfo = GUI.Toggle(new Rect(1000f, 50f, 50f, 50f), showInfo, "Show properties");

			if (showInfo)
			{
				RearWheelSizeValue = GUI.HorizontalSlider(new Rect(25, 25, 100, 30), RearWheelSizeValue, MIN_SIZE_WHEEL, MAX_SIZE_WHEEL);
				string rearWhlSize = "Rear Wheel Size =" + RearWheelSizeValue.ToString();
				GUI.Label(new Rect(135, 20, 200, 20), rearWhlSize);
				
				FrontWheelSizeValue = GUI.HorizontalSlider(new Rect(25, 70, 100, 30), FrontWheelSizeValue, MIN_SIZE_WHEEL, MAX_SIZE_WHEEL);
				string frontWhlSize = "Front Wheel Size =" + FrontWheelSizeValue.ToString();
				GUI.Label(new Rect(135, 65, 200, 20), frontWhlSize);
				
				RearWheelAnchor = GUI.HorizontalSlider(new Rect(300, 25, 100, 30), RearWheelAnchor, MIN_ANCHOR, MAX_ANCHOR);
				string rearWhlAnchor = "Rear Wheel Anchor =" + RearWheelAnchor.ToString();
				GUI.Label(new Rect(415, 20, 200, 20), rearWhlAnchor);
				
				FrontWheelAnchor = GUI.HorizontalSlider(new Rect(300, 70, 100, 30), FrontWheelAnchor, MIN_ANCHOR, MAX_ANCHOR);
				string frontWhlAnchor = "Front Wheel Anchor =" + FrontWheelAnchor.ToString();
				GUI.Label(new Rect(415, 65, 200, 20), frontWhlAnchor);
				
				RearWheelMass = GUI.HorizontalSlider(new Rect(570, 25, 100, 30), RearWheelMass, MIN_WHEEL_MASS, MAX_WHEEL_MASS);
				string rearWhlMass = "Rear Wheel Mass =" + RearWheelMass.ToString();
				GUI.Label(new Rect(690, 20, 200, 20), rearWhlMass);
				
				FrontWheelMass = GUI.HorizontalSlider(new Rect(570, 70, 100, 30), FrontWheelMass, MIN_WHEEL_MASS, MAX_WHEEL_MASS);
				string frontWhlMass = "Front Wheel Mass =" + FrontWheelMass.ToString();
				GUI.Label(new Rect(690, 65, 200, 20), frontWhlMass);
				
				CasePitch = GUI.HorizontalSlider(new Rect(25, 115, 100, 30), CasePitch, MIN_CASE_PITCH, MAX_CASE_PITCH);
				string casePitch = "Case Pitch =" + CasePitch.ToString();
				GUI.Label(new Rect(135, 110, 200, 20), casePitch);
				
				CaseWeight = GUI.HorizontalSlider(new Rect(300, 115, 100, 30), CaseWeight, MIN_CASE_WEIGHT, MAX_CASE_WEIGHT);
				string caseWeight = "Case Weight =" + CaseWeight.ToString();
				GUI.Label(new Rect(415, 110, 200, 20), caseWeight);

				CarSpeed = GUI.HorizontalSlider(new Rect(300, 160, 100, 30), CarSpeed, START_SPEED, MAX_SPEED);
				string carSpeed = "Car Speed =" + CarSpeed.ToString();
				GUI.Label(new Rect(415, 155, 200, 20), carSpeed);
				
				CarTorgue = GUI.HorizontalSlider(new Rect(570, 115, 100, 30), CarTorgue, 0, MAX_TORGUE);
				string carTorgue = "Torgue =" + CarTorgue.ToString();
				GUI.Label(new Rect(690, 110, 200, 20), carTorgue);

				_4WD = GUI.HorizontalSlider(new Rect(570, 160, 100, 30), _4WD, 0, 10);
				string car4WD = "4WD =" + _4WD.ToString();
				GUI.Label(new Rect(690, 155, 200, 20), car4WD);
				
				Suspension = GUI.HorizontalSlider(new Rect(25, 160, 100, 30), Suspension, 0, 10);
				string sus = "Suspension =" + Suspension.ToString();
				GUI.Label(new Rect(135, 155, 200, 20), sus);

				carId = GUI.TextField(new Rect(1000f, 10f, 50, 20), carId, 25);

				// SaveStartValue and SaveEndValue capture the current slider state as the two ends
				// of the level range.
				if (GUI.Button(new Rect(1000f, 140f, 150, 50), "Save Start Value"))
				{
					SaveStartValue();
				}

				if (GUI.Button(new Rect(1000f, 210f, 150, 50), "Save Final Value"))
				{
					SaveEndValue();
				}

				if (GUI.Button(new Rect(1000f, 280f, 150, 50), "AddWheel"))
				{
					CreateWheel();
				}

				// Each extra wheel gets its own row. Rows start at y 205 and are 45 apart, with
				// four sliders 275 apart.
				float yCoord = 205;
				float xCoord = 25;

				foreach (GameObject wheel in wheels) 
				{
					int index = wheels.IndexOf(wheel);

		            wheelsConfig[index].size = GUI.HorizontalSlider(new Rect(xCoord, yCoord, 100, 30), wheelsConfig[index].size, MIN_SIZE_WHEEL, MAX_SIZE_WHEEL);
		            string whlSize = "Wheel_"+ index + " Size =" + wheelsConfig[index].size.ToString();
			   	    GUI.Label(new Rect(xCoord + 120, yCoord - 5, 200, 20), whlSize);

		            xCoord += 275f;

            		wheelsConfig[index].anchor_x = GUI.HorizontalSlider(new Rect(xCoord, yCoord, 100, 30), wheelsConfig[index].anchor_x, MIN_ANCHOR, MAX_ANCHOR);
			        string whlAnchor = "Wheel_" + index + " Anchor =" + wheelsConfig[index].anchor_x.ToString();
			        GUI.Label(new Rect(xCoord + 120, yCoord - 5, 200, 20), whlAnchor);
            
            		xCoord += 275f;
            
            		wheelsConfig[index].mass = GUI.HorizontalSlider(new Rect(xCoord, yCoord, 100, 30), wheelsConfig[index].mass, MIN_WHEEL_MASS, MAX_WHEEL_MASS);
            		string whlMass = "Wheel_"+ index + " Mass =" + wheelsConfig[index].mass.ToString();
            		GUI.Label(new Rect(xCoord + 120, yCoord - 5, 200, 20), whlMass);

					xCoord += 275f;
					
					wheels4WD[index] = GUI.HorizontalSlider(new Rect(xCoord, yCoord, 100, 30), wheels4WD[index], 0, 10);
					string whl4WD = "Wheel_"+ index + " 4WD =" + wheels4WD[index].ToString();
					GUI.Label(new Rect(xCoord + 120, yCoord - 5, 200, 20), whl4WD);

					yCoord += 45;
					xCoord = 25;

					// Extra wheel values are applied only while the panel is shown.
					changeSimpleWheelSize(index, wheelsConfig[index].size);
					changeSimpleWheelAnchor_x(index, wheelsConfig[index].anchor_x);
	            	changeSimpleWheelMass(index, wheelsConfig[index].mass);
				}
			}

			changeRearWheelMass(RearWheelMass);
			changeFrontWheelMass(FrontWheelMass);
			changeRearWheelSize(RearWheelSizeValue);
			changeFrontWheelSize(FrontWheelSizeValue);
			changeRearWheelAnchor(RearWheelAnchor);
			changeFrontWheelAnchor(FrontWheelAnchor);
			changeCasePitch(CasePitch);
			changeCaseWeight(CaseWeight);	
			changeSuspension(Suspension);
		}
	}

	/// <summary>
	/// Sets the mass of the SusBot/wheel child, not of the suspension root.
	/// </summary>
	private void changeSimpleWheelMass(int idx, float val)
	{
		GameObject wheel = wheels[idx].transform.Find("SusBot").Find("wheel").gameObject;
		wheel.rigidbody2D.mass = val;
	}

	/// <summary>
	/// Sets x on the first case hinge joined to this wheel's root body. The y is left to
	/// changeCasePitch.
	/// </summary>
	private void changeSimpleWheelAnchor_x(int idx, float val)
	{
		HingeJoint2D[] joints= GameObject.Find("case").GetComponents<HingeJoint2D>();
		
		foreach (HingeJoint2D hinge in joints)
		{
			if (hinge.connectedBody == wheels[idx].rigidbody2D)
            	{
					Vector2 temp = hinge.anchor;
              		temp.x = val;
                	hinge.anchor = temp;     
                    break;
            	}
		}    			
	}


	/// <summary>
	/// Scales the collider by the ratio sampled at Start: a radius of 0.5 at scale 2 gives 0.25 per
	/// unit, so size 4 gives a radius of 1.0.
	/// </summary>
	private void changeSimpleWheelSize(int idx, float size)
	{
		GameObject wheel = wheels[idx].transform.Find("SusBot").Find("wheel").gameObject;
		wheel.GetComponent<tk2dSprite>().scale = new Vector3(size, size, size);
		wheel.GetComponent<CircleCollider2D>().radius = startWheelColliderSize / startWheelScale * size;	
	}
	

	/// <summary>
	/// Instantiates the suspension prefab under the case and appends to all four lists together so
	/// their indexes stay aligned. It then joins the prefab root to the case with a new hinge that
	/// has limits enabled. The anchor x of that hinge is later set from the default config by
	/// OnGUI.
	/// </summary>
	private void CreateWheel()
	{
		GameObject newWheel = (GameObject)Instantiate(Resources.Load("suspensionPf"));
		newWheel.name = newWheel.name + "_" + wheels.Count;
		newWheel.transform.parent = GameObject.Find("case").transform;
		wheels.Add(newWheel);
		wheelsConfig.Add(createSimpleWheelConfig());
		// A share of 0 leaves the new wheel unpowered until its 4WD slider moves.
		wheels4WD.Add(0);
		wheelsMotor.Add(newWheel.transform.Find("SusBot").Find("wheel").GetComponent<MotorWheel>());

		HingeJoint2D joint = GameObject.Find("case").AddComponent<HingeJoint2D>();
		joint.connectedBody = newWheel.rigidbody2D;
		joint.useLimits = true;
	}

	/// <summary>
	/// Defaults for a new wheel. The drive share that is actually used lives in wheels4WD, not in
	/// this config's _4WD.
	/// </summary>
	private WheelConfig createSimpleWheelConfig()
	{
		WheelConfig res = new WheelConfig();
		
		res.size = 2;
		res.anchor_x = 5;
		res.mass = 1;
		res._4WD = 0;

		return res;
	}

	/// <summary>
	/// Maps a 0–10 level to the slider max as 0.5 - 0.095 * level: level 0 gives 0.5, level 2 gives
	/// 0.31 and level 10 gives -0.45, still above the -0.5 min. The same limits go to both main
	/// sliders and to every extra wheel's root SliderJoint2D.
	/// </summary>
	private void changeSuspension(float suspension)
	{
		SliderJoint2D backSus = GameObject.Find("BackSuspension").GetComponent<SliderJoint2D>();
		SliderJoint2D frontSus = GameObject.Find("FrontSuspension").GetComponent<SliderJoint2D>();

		float targetVal = MAX_SUSPENSION - 0.095F * suspension;

		// limits is a struct, so it is copied, edited and assigned back. Editing it in place would
		// not reach the joint.
		JointTranslationLimits2D backLimits = backSus.limits;
		JointTranslationLimits2D frontLimits = frontSus.limits;

		backLimits.min = MIN_SUSPENSION;
		frontLimits.min = MIN_SUSPENSION;
		backLimits.max = targetVal;
		frontLimits.max = targetVal;

		backSus.limits = backLimits;
		frontSus.limits = frontLimits;

		foreach (GameObject wheel in wheels)
		{
			SliderJoint2D wheelSus = wheel.GetComponent<SliderJoint2D>();
			JointTranslationLimits2D wheelLimits = wheelSus.limits;

			wheelLimits.min = MIN_SUSPENSION;
			wheelLimits.max = targetVal;

			wheelSus.limits = wheelLimits;
		}
		
	}

	/// <summary>
	/// Writes the friction into the wheel material loaded from Resources and assigns it to every
	/// wheel collider. Level 0 gives 0.5, level 5 gives 0.75 and level 10 gives 1.0.
	/// </summary>
	private void changeWheelFriction (float val)
	{	
		PhysicsMaterial2D frictionMatherial = (PhysicsMaterial2D)Resources.Load("matherial/wheel");

		frictionMatherial.friction = MIN_FRICTION + (MAX_FRICTION - MIN_FRICTION) * (val / 10);
		
		rearWheel.GetComponent<CircleCollider2D>().sharedMaterial = frictionMatherial;
		frontWheel.GetComponent<CircleCollider2D>().sharedMaterial = frictionMatherial;

        for (int i = 0; i < wheels.Count; i++)
        {
	        GameObject wheel = wheels[i].transform.Find("SusBot").Find("wheel").gameObject;
            wheel.GetComponent<CircleCollider2D>().sharedMaterial = frictionMatherial;
        }
	}

	/// <summary>
	/// Level 5 gives 150 + 590 * 0.5 = 445. The sprite height is truncated to an int, while the
	/// collider keeps the fraction.
	/// </summary>
	private void changeCaseHeight(float val)
	{
		float heightVal = MIN_CASE_HEIGHT + (MAX_CASE_HEIGHT - MIN_CASE_HEIGHT) * (val / 10);

		carCaseSprite.height = (int)heightVal;
		carCaseCollider.size = new Vector2(carCaseCollider.size.x, heightVal); 
	}

	/// <summary>
	/// Level 5 gives 450 + 1550 * 0.5 = 1225. The collider keeps its current height.
	/// </summary>
	private void changeCaseWidth(float val)
	{
		float widthVal = MIN_CASE_WIDTH + (MAX_CASE_WIDTH - MIN_CASE_WIDTH) * (val / 10);

		carCaseSprite.width = (int)widthVal; 
		carCaseCollider.size = new Vector2(widthVal, carCaseCollider.size.y);		
	}


	private void changeCaseWeight(float val)
	{
		carCaseRigidbody.mass = val;
	}

	/// <summary>
	/// Sets the anchor y of every case hinge. Hinges joined to the two main suspensions get val,
	/// and all others get val - 0.2, so with val -5 the extra wheels sit at -5.2.
	/// </summary>
	private void changeCasePitch(float val)
	{
		HingeJoint2D[] joints= GameObject.Find("case").GetComponents<HingeJoint2D>();
		
		foreach (HingeJoint2D hinge in joints)
		{
			Vector2 temp = hinge.anchor;
            
			if (hinge.connectedBody.transform.name != "FrontSuspension" && hinge.connectedBody.transform.name != "BackSuspension")
            {
            	temp.y = val - 0.2f;                      
            }
            else
            {
                temp.y = val;                       
            }
           	
			hinge.anchor = temp;          	     			
		}

	}

	/// <summary>
	/// Sets the mass directly on the main wheel body.
	/// </summary>
	private void changeFrontWheelMass(float val)
	{
		frontWheel.rigidbody2D.mass = val;
	}

	private void changeRearWheelMass(float val)
	{
		rearWheel.rigidbody2D.mass = val;				
	}


	/// <summary>
	/// Moves the x of the first case hinge joined to FrontSuspension. The y stays as
	/// changeCasePitch set it.
	/// </summary>
	private void changeFrontWheelAnchor(float val)
	{
		HingeJoint2D[] joints= GameObject.Find("case").GetComponents<HingeJoint2D>();		
		
		foreach (HingeJoint2D hinge in joints)
		{
			if (hinge.connectedBody == GameObject.Find("FrontSuspension").rigidbody2D)
            	{

					Vector2 temp = hinge.anchor;
              		temp.x = val;
                	hinge.anchor = temp;     
                    break;
            	}
		}    	
	}

	/// <summary>
	/// Moves the x of the first case hinge joined to BackSuspension.
	/// </summary>
	private void changeRearWheelAnchor(float val)
	{
		HingeJoint2D[] joints= GameObject.Find("case").GetComponents<HingeJoint2D>();

		foreach (HingeJoint2D hinge in joints)
		{
			if (hinge.connectedBody == GameObject.Find("BackSuspension").rigidbody2D)
            	{
                	Vector2 temp = hinge.anchor;
					temp.x = val;
					hinge.anchor = temp;     
                    break;
            	}
		}    
	}


	/// <summary>
	/// Uses the same radius-per-scale ratio as changeSimpleWheelSize.
	/// </summary>
	private void changeRearWheelSize(float size)
	{
		rearWheelSprite.scale = new Vector3(size, size, size);
		rearWheelCollider.radius = (startWheelColliderSize / startWheelScale) * size;	
	}
	
	private void changeFrontWheelSize(float size)
	{
		frontWheelSprite.scale = new Vector3(size, size, size);
		frontWheelCollider.radius = startWheelColliderSize / startWheelScale * size;	
	}


	/// <summary>
	/// The suspension value comes from the back slider max that changeSuspension set on an earlier
	/// GUI pass. With Suspension 2 the max is 0.31, giving (0.31 - 0.05) / 10 * 2 = 0.052.
	/// </summary>
	private void SaveStartValue()
	{
		startSpeed = CarSpeed;
		SliderJoint2D backSus = GameObject.Find("BackSuspension").GetComponent<SliderJoint2D>();
		startSuspension = (backSus.limits.max - 0.05F)/ MAX_LVL_4WD * Suspension;
		start4WD = _4WD;
		startFriction = 0.2f;
	}
	/// <summary>
	/// Mirrors SaveStartValue for the top of the level range.
	/// </summary>
	private void SaveEndValue()
	{
		endSpeed = CarSpeed;
		SliderJoint2D backSus = GameObject.Find("BackSuspension").GetComponent<SliderJoint2D>();
		endSuspension = (backSus.limits.max - 0.05F)/ MAX_LVL_4WD * Suspension;
		end4WD = _4WD;
		endFriction = 2;
	}
}
