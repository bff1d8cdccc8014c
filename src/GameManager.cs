/*
 * Runs one driving session. Awake enables only the chosen car and links it to input, camera, head
 * and terrain. Start caches the scene's UI and physics objects and begins a three-second delay
 * before air time counts. Each FixedUpdate then does these steps in order: wheel-slip dust, flips,
 * gauges, fuel, farthest x reached, coin and fuel spawning ahead of the car, level and air
 * bonuses. Only then does it store the case position that all those steps compare against.
 * gameOver, reached from an empty tank or the rider's head, runs once per session, saves the
 * distance, hides the HUD and plays the summary, while pause, resume, restart and exit switch
 * Time.timeScale.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Random=UnityEngine.Random;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Static, so it outlives a scene reload; Awake clears it, gameOver sets it, and FixedUpdate,
	/// pause handling and gameOver test it.
	/// </summary>
	public static bool isGameOver = false;
	
	/// <summary>
	/// Full tank; the slider shows currentGas divided by this, so a full tank reads 1.0 and each
	/// 2-unit burn takes about 0.038 off.
	/// </summary>
	private const float GAS_COUNT = 52.0f;
	private const float EXPENSE_GAS = 2.0f;
	/// <summary>
	/// Reference wheel radius: dust offsets are scaled by size / etalon_size, so a wheel of radius
	/// 0.987 gets half of each offset.
	/// </summary>
	private const float etalon_size = 1.974f;
	
	private float currentGas = 0;
	private float time = 0;
	
	private UISlider gas;
	private UILabel dist;
	
	private Vector3 lastPosition;
	/// <summary>
	/// Farthest forward progress this run; it only ever rises and drives the label, item spawning,
	/// level bonuses and the saved record.
	/// </summary>
	private float distance = 0.0f;
	/// <summary>
	/// Running sum of x displacement, which falls when the car rolls back; distance follows it only
	/// upward.
	/// </summary>
	private float tmp_distance = 0.0f;
	
	/// <summary>
	/// A new item group is spawned each time distance passes a multiple of this, and the group is
	/// placed this far ahead of the current distance.
	/// </summary>
	public float distForItems =300;
	/// <summary>
	/// Horizontal gap between neighbouring item slots within one group.
	/// </summary>
	public float indentBetweenItems = 10;
	
	public GameObject car;
	public GameObject caseCar;
	
	public GameObject gameOverObj;

	private UILabel coinsView;
	private UILabel maxDistanceView;
	
	private UILabel airBonus;
	private UILabel newRecord;
	private UILabel newLevel;
	
	private Vehicle2D veh;
	
	public int numberTerrain = 1;
	
	private ParticleEmitter rearBuks;
	private ParticleEmitter frontBuks;
	/// <summary>
	/// checkSlip shows dust when the scaled travel divided by wheel angular velocity is below this.
	/// </summary>
	public float cofForBuks = 0.6f;
	
	public Speedometr forSpeed;
	public Speedometr forRPM;
	
	private GameObject wheel;
	private Vector3 preValue;
	
	/// <summary>
	/// Next milestone that pays a level bonus: the multiple of DISTANCE_FOR_LVL strictly above the
	/// best of the saved record and this run's distance.
	/// </summary>
	private int nextLvl;
	
	private GameData data;
	private int previousRecord;
	
	private MotorWheel rearWheelMotor;
	private MotorWheel frontWheelMotor;
	
	private Case caseDetection;
	/// <summary>
	/// Seconds with neither wheel nor the case touching anything; counted only once starting is
	/// true, and paid out on landing.
	/// </summary>
	private float timeInAir = 0;
	/// <summary>
	/// Lets the new-record banner show only once per run.
	/// </summary>
	private bool newRec = false;
	
	private float preAngle;
	/// <summary>
	/// Signed case rotation summed from per-step deltas; reset to zero after each flip bonus.
	/// </summary>
	private float totalAngle;
	
	public GameObject pausePopup;
	public GameObject pauseBtn;
	public ObjectPoolMy itemPool;

	/// <summary>
	/// Set true three seconds after Start by goStart; until then time in the air is not counted.
	/// </summary>
	private bool starting = false;

	void Awake()
	{
		// Cleared here because the static still holds the previous session's value when the scene
		// is loaded again.
		isGameOver = false;
		data = GameData.Get();
		
		numberTerrain = data.currentLvl;
		
		InstantiateCar();
		Analytics.gua.sendAppScreenHit("level"+ data.currentLvl); 
	}
	
	private void InstantiateCar()
	{
		// Disables every car_0N except the selected one. GameObject.Find only returns active
		// objects, so the selected car must stay enabled for the lookup below; for currentCar 2, i
		// = 3 is kept and car_03 is used.
		for (int i = 1; i <= 10; i++)
        {
            if (i != (int)data.currentCar + 1)
            {
                GameObject.Find("car_0" + i).SetActive(false);
            }
        }
		GameObject newCar = GameObject.Find("car_0" + ((int) data.currentCar + 1)).gameObject;
		
		// Copies the saved upgrade levels for this car type into the Car component.
		CarConfig config = data.GetCarByType(data.currentCar);
		Car mycar = newCar.GetComponent<Car>();
		mycar.speedLvl = config.engineLvl;
		mycar.suspensionLvl = config.suspensionLvl;
		mycar._4WDLvl = config._4WDLvl;
		mycar.frictionLvl = config.wheelsLvl;
		mycar.testMode = false;
		
		GameObject.Find("Input").GetComponent<InputManager>().carCtrl = newCar.GetComponent<Car>();
		GameObject.Find("Main Camera").GetComponent<followcam>().target = newCar.transform.Find("case").transform;
		// Start reads car to find the case and rear wheel, so this has to be set in Awake.
		GameObject.Find("GameManager").GetComponent<GameManager>().car = newCar;
		
		// The head's collision handler calls gameOver through this reference.
		newCar.transform.Find("rider").Find("head").GetComponent<Head>().gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		GameObject.Find("TerrainMy").GetComponent<Terrain2D>().bisted = newCar.transform.Find("case").gameObject;
	}
	
	IEnumerator goStart()
	{
		yield return new WaitForSeconds(3);
		this.starting = true;
	}
	void Start()
	{
		// Seeding with the level number makes Random.Range give the same sequence of coin totals
		// on a level for the same sequence of calls.
		UnityEngine.Random.seed = data.currentLvl;

		this._4wd = GameData.Get().GetCarByType(data.currentCar)._4WDLvl;
		
		rearBuks = GameObject.Find("buks_effectRear").GetComponent<ParticleEmitter>();
		frontBuks = GameObject.Find("buks_effectFront").GetComponent<ParticleEmitter>();
		
		airBonus = GameObject.Find("Airbonus").GetComponent<UILabel>();
		newRecord = GameObject.Find("NewRecord").GetComponent<UILabel>();
		newLevel = GameObject.Find("NewLvl").GetComponent<UILabel>();
		
		rearWheelMotor = GameObject.Find("rear wheel").GetComponent<MotorWheel>();
		frontWheelMotor = GameObject.Find("front wheel").GetComponent<MotorWheel>();
		
		caseDetection = GameObject.Find("case").GetComponent<Case>();
			
		// Saved best distance for this map; it feeds the record label, the new-record banner and
		// the first milestone.
		previousRecord = data.GetDistanceForLvl(this.numberTerrain);

		coinsView = GameObject.Find("Coins").transform.Find("count").GetComponent<UILabel>();
		coinsView.text = data.coins.ToString();
		maxDistanceView = GameObject.Find("Record Distance").transform.Find("count").GetComponent<UILabel>();
		maxDistanceView.text = previousRecord.ToString();
		
		caseCar = this.car.transform.Find("case").gameObject;
		wheel = caseCar.transform.Find("BackSuspension").Find("SusBot").Find("rear wheel").gameObject;
		// Seeds lastPosition so the first FixedUpdate measures a zero step rather than a jump from
		// the origin.
		lastPosition = caseCar.transform.position;
		
		currentGas = GAS_COUNT;
		gas = GameObject.Find("gas counter").GetComponent<UISlider>();
		
		dist = GameObject.Find("distanceInLvl").GetComponent<UILabel>();
		
		gas.value = currentGas/GAS_COUNT;
		dist.text = Mathf.Floor(distance)+"m/200m";
		preValue = wheel.transform.rotation.eulerAngles;
		preAngle = caseCar.transform.rotation.eulerAngles.z;
		StartCoroutine(goStart());
		
		// Integer division gives the first milestone above the record: a record of 730 gives (1 +
		// 1) * 500 = 1000, and a record of 0 gives 500.
		nextLvl = ((previousRecord/GameSettings.DISTANCE_FOR_LVL)+1)*GameSettings.DISTANCE_FOR_LVL;

		dist.text = Mathf.Floor(distance)+"m/"+nextLvl+"m";
		
		Material m = (Material)Resources.Load("map/bg", typeof(Material));
		// Replaces the texture on the loaded map material with the background for the current
		// level.
		m.mainTexture = (Texture)Resources.Load("Backgrounds/BG_"+data.currentLvl,typeof(Texture));
		
		// Actual rear wheel radius, compared with etalon_size to scale the dust offsets.
		size = GameObject.Find("rear wheel").GetComponent<CircleCollider2D>().radius;
        AppSoundManager.Get().PlayMusic(Music.Type.InGameMusic);
	}
	
	float size = 0;
	
	int coins = 0;
	int airTime = 0;
	int flip = 0;
	
	/// <summary>
	/// Shows dust at each slipping wheel, testing the rear wheel and then the front. A wheel counts
	/// as slipping in two cases. First, when this step's travel, scaled as distance / deltaTime *
	/// 60, divided by its angular velocity, is below cofForBuks (0.05 units in 0.02 s gives 150; at
	/// 500 that is 0.3 &lt; 0.6). Second, when the case moved toward +x while b is false, or toward
	/// -x while b is true. Zero angular velocity makes the ratio infinite or NaN, so then only the
	/// direction test can fire. Dust also needs ground contact.
	/// </summary>
	private void checkSlip(bool b)
	{
		if( Mathf.Abs((lastPosition - caseCar.transform.position).magnitude
						/ Time.deltaTime * 60
						/ rearWheelMotor.rigidbody2D.angularVelocity) < this.cofForBuks
						|| (!b && (lastPosition - caseCar.transform.position).x < 0 || (b &&(lastPosition - caseCar.transform.position).x > 0)))
		{
			if(rearWheelMotor.contact)
			{
				Vector3 effPosition = rearWheelMotor.transform.position;
				// With b true the emitter always shifts toward -x. With b false it shifts toward
				// +x, unless the case moved toward +x this step, in which case it shifts toward
				// -x.
				if(b)
				{
					if(b || (lastPosition - caseCar.transform.position).x >= 0)
					{
						effPosition.x -= 0.6f*(size/etalon_size);
					}
					else
					{
						effPosition.x += 0.6f*(size/etalon_size);
					}
				}
				else 
				{
					if(b || (lastPosition - caseCar.transform.position).x >= 0)
					{
						effPosition.x += 0.6f*(size/etalon_size);
					}
					else
					{
						effPosition.x -= 0.6f*(size/etalon_size);
					}
				}
				// Offsets z by 50 and puts the emitter 1.55 scaled units below the wheel centre.
				effPosition.z += 50;
				effPosition.y -= 1.55f*(size/etalon_size);
				rearBuks.transform.position = effPosition;
				rearBuks.emit = true;
			}
			else {
				rearBuks.emit = false;
			}
		}
		else 
		{
			rearBuks.emit = false;
		}
		// Same test and placement for the front wheel, using its own angular velocity and contact
		// flag.
		if( Mathf.Abs((lastPosition - caseCar.transform.position).magnitude
						/ Time.deltaTime * 60
						/ frontWheelMotor.rigidbody2D.angularVelocity) < this.cofForBuks
						|| (!b && (lastPosition - caseCar.transform.position).x < 0 || (b &&(lastPosition -caseCar.transform.position).x > 0)))
		{
			if(frontWheelMotor.contact)
			{
				Vector3 effPosition = frontWheelMotor.transform.position;
				if(b)
				{
					if(b || (lastPosition - caseCar.transform.position).x >= 0)
					{
						effPosition.x -= 0.6f*(size/etalon_size);
					}
					else
					{
						effPosition.x += 0.6f*(size/etalon_size);
					}
				}
				else 
				{
					if(b || (lastPosition - caseCar.transform.position).x >= 0)
					{
						effPosition.x += 0.6f*(size/etalon_size);
					}
					else
					{
						effPosition.x -= 0.6f*(size/etalon_size);
					}
				} 
				effPosition.z += 50;
				effPosition.y -= 1.55f*(size/etalon_size);
				frontBuks.transform.position = effPosition;
				frontBuks.emit = true;
			}
			else {
				frontBuks.emit = false;
			}
		}
		else 
		{
			frontBuks.emit = false;
		}
	}
	/// <summary>
	/// Set outside this class. FixedUpdate calls checkSlip(false) for turnLeft and checkSlip(true)
	/// for turnRight, and turns dust off when neither is set.
	/// </summary>
	public static bool turnLeft = false;
	public static bool turnRight = false;
	
	void FixedUpdate()
	{
		if (!GameManager.isGameOver)
		{
			// Cars of TYPE_3 skip the slip logic, so their emitters are never switched on here.
			if (data.currentCar != CarConfig.Type.TYPE_3)
			{
				if (GameManager.turnLeft)
				{
					checkSlip(false);
				}
				else if (GameManager.turnRight)
				{
					checkSlip(true);
				}
				else
				{
					rearBuks.emit = false;
					frontBuks.emit = false;
				}
			}
			
			// Mathf.DeltaAngle gives the shortest signed step within [-180, 180], so crossing the
			// 0/360 wrap adds a small step rather than a full turn.
			totalAngle += Mathf.DeltaAngle(caseCar.transform.rotation.eulerAngles.z, preAngle);
			preAngle = caseCar.transform.rotation.eulerAngles.z;
			
			// 340 degrees of net rotation in either direction counts as one flip, and after the
			// reset another 340 is needed for the next flip.
			if ( Mathf.Abs(totalAngle) >= 340.0f )
			{
				totalAngle = 0.0f;
				GameObject.Find("Flipbonus").GetComponent<UILabel>().text = "Flip: +" + GameSettings.FLIP_POINTS;
				GameObject.Find("Flipbonus").GetComponent<ViewsLabel>().animate(2);
				data.coins += GameSettings.FLIP_POINTS;
				coins += GameSettings.FLIP_POINTS;
				coinsView.text = data.coins.ToString();
				flip++;
			}
			
			// Runs before lastPosition is updated, so the speed gauge sees this step's
			// displacement.
			changeSpeedometrsValue();
			
			// Fuel drops by 2 for each second a pedal is held, so a full 52 lasts 26 seconds of
			// pedal time. time grows only while a pedal is held.
			bool pedal = GameObject.Find("Input").GetComponent<InputManager>().backPress || GameObject.Find("Input").GetComponent<InputManager>().gasPress;
			if (pedal)
				time += Time.deltaTime;
			if (time >= 1.0f && pedal)
			{
				time = 0.0f;
				currentGas -= EXPENSE_GAS;
				gas.value = currentGas/GAS_COUNT;
				if (currentGas <= 0)
					gameOver();
			} else {
				// Even without a burn, the slider is refreshed and the empty check repeated, so a
				// refill from UpdateGas shows at once.
				gas.value = currentGas/GAS_COUNT;
				if (currentGas <= 0)
					gameOver();
			}
			
			// Adds this step's x change, which is negative when rolling back. distance rises only
			// when the sum passes its old peak, so ground driven twice is not counted twice.
			tmp_distance += caseCar.transform.position.x - lastPosition.x;
			if (tmp_distance > distance)
			{
				distance = tmp_distance;
				dist.text = Mathf.Floor(distance)+"m/"+nextLvl+"m";
			}
			// groupItemsCreated starts at 0, so the first group spawns on the first step. Later
			// groups follow at 300, 600 and so on with the default distForItems, at most one per
			// step.
			if (distance >= groupItemsCreated * distForItems)
				createItemsGroup();
			
			distanceWatcher();
			
			// Must come after every step above, since each of them compares against the previous
			// position.
			lastPosition = caseCar.transform.position;
			
			if (!rearWheelMotor.contact && !frontWheelMotor.contact && !caseDetection.contact && !GameManager.isGameOver && starting)
			{
				timeInAir+=Time.deltaTime;
				if (timeInAir > 1)
				{
					airBonus.alpha = 1;
					int per_time = 0;
					// Each whole second i adds (1 + (i - 1) * 0.5) * POINTS_FOR_AIR, which with
					// 300 gives 150, 300, 450 and so on; 2.4 s shows 150 + 300 = 450 while still
					// airborne.
					for (int i = 0; i < (int)timeInAir; i++)
					{
						per_time += (int) ( (1.0f + (i-1.0f)*0.5f) * GameSettings.POINTS_FOR_AIR);
					}
					airBonus.text = "Air Bonus: +" + per_time;
				}
			}  else {
				// On landing, a flight longer than one second pays the same sum into saved and run
				// coins and counts one air time; shorter flights pay nothing.
				if (timeInAir > 1)
				{
					GameObject.Find("Airbonus").GetComponent<ViewsLabel>().animate(1);
					int per_time = 0;
					for (int i = 0; i < (int)timeInAir; i++)
					{
						per_time += (int) ( (1.0f + (i-1.0f)*0.5f) * GameSettings.POINTS_FOR_AIR);
					}
					data.coins += per_time;
					coins += per_time;
					coinsView.text = data.coins.ToString();
					airTime++;
				}
				timeInAir = 0;
			}
		}
	}
	
	int _4wd = 0;
	
	int groupItemsCreated = 0;
	int gasCreated = 0;
	/// <summary>
	/// Spawns one group ahead of the car: a coin total split into coin pieces, plus a fuel can at
	/// every DISTANCE_FOR_GAS.
	/// </summary>
	void createItemsGroup()
	{
		groupItemsCreated++;
		int coinsCount;
		int curLvl = ((int)distance / GameSettings.DISTANCE_FOR_LVL) + 1;
		int prev = GameSettings.GetCoinsByLvl(curLvl-1);
		int max = GameSettings.GetCoinsByLvl(curLvl);
		// The upper bound is exclusive and the result is rounded down to a multiple of 5. Below
		// 500 m the draw is from [50, 200), so 137 becomes 135. Past the table's last key both
		// bounds are 850, and Range returns 850.
		coinsCount = (UnityEngine.Random.Range(prev, max))/5*5;
		int numbOf500 = 0;
		int numbOf100 = 0;
		int numbOf50 = 0;
		int numbOf25 = 0;
		int numbOf5 = 0;
		int largestCoin = 0;
		
		// Greedy change with the largest piece lowered each pass until there are at least five
		// pieces. 135 gives 1×100, 1×25 and 2×5 (four pieces) with 500 and with 100 as largest,
		// then 2×50, 1×25 and 2×5 with 50 as largest.
		while(numbOf500 + numbOf100 + numbOf50 + numbOf25 + numbOf5 < 5)
		{
			int rest = coinsCount;
			numbOf500 = 0;
			numbOf100 = 0;
			numbOf50 = 0;
			numbOf25 = 0;
			numbOf5 = 0;
			if(largestCoin == 0)
			{
				largestCoin = 500;
			}
			else 
			{
				if(largestCoin == 500)
				{
					largestCoin = 100;
				}
				else 
				{
					if(largestCoin == 100)
					{
						largestCoin = 50;
					}
					else 
					{
						if(largestCoin == 50)
						{
							largestCoin = 25;
						}
						else
						{
							if(largestCoin == 25)
							{
								largestCoin = 5;
							}
							else 
							{
								if(largestCoin == 5)
								{
									Debug.Log("coins generation problem");
									break;
								}
							}
						}
					}
				}
			}
			if (largestCoin == 500)
			{
				numbOf500 = rest/500;
				rest %= 500;
			}
			if (largestCoin >= 100)
			{
				numbOf100 = rest/100;
				rest %= 100;
			}
			if (largestCoin >= 50)
			{
				numbOf50 = rest/50;
				rest %= 50;
			}
			if (largestCoin >= 25)
			{
				numbOf25 = rest/25;
				rest %= 25;
			}
			if (largestCoin >= 5)
			{
				numbOf5 = rest/5;
			}
		}
		int for_gas = 0;
		// The first group spawned past each 600 m gives distance / 600 == gasCreated + 1. The can
		// takes slot 0 and for_gas moves every coin one slot ahead.
		if ( ((int)distance / GameSettings.DISTANCE_FOR_GAS) == gasCreated + 1 )
		{
			for_gas++;
			gasCreated++;
			createItem(1, 0, 0, Item.TYPE.GAS);
		}
		// preCount puts the denominations in consecutive slots. With a can plus 2×50, 1×25 and
		// 2×5, the can is slot 0, the fifties 1–2, the 25 slot 3 and the fives 4–5.
		createItem(numbOf500, 500, 0 + for_gas, Item.TYPE.COIN);
		createItem(numbOf100, 100, numbOf500 + for_gas, Item.TYPE.COIN);
		createItem(numbOf50, 50, numbOf500 + numbOf100 + for_gas, Item.TYPE.COIN);
		createItem(numbOf25, 25, numbOf500 + numbOf100 + numbOf50 + for_gas, Item.TYPE.COIN);
		createItem(numbOf5, 5, numbOf500 + numbOf100 + numbOf50 + numbOf25 + for_gas, Item.TYPE.COIN);
	}
	
	/// <summary>
	/// Places coinsCount pooled items of one kind from slot preCount onward. Each slot's x is
	/// distance + distForItems + slot * indentBetweenItems, and a ray cast straight down from y =
	/// 1000 finds the ground; on a miss, x moves back 0.1 at a time until a ray hits. The item sits
	/// 5 units out along the surface normal, and a null from the pool leaves that slot empty.
	/// </summary>
	private void createItem(int coinsCount, int value, int preCount, Item.TYPE type)
	{
		if (coinsCount == 0)
			return;
		for(int i=0; i<coinsCount; ++i)
		{
			RaycastHit2D hit = Physics2D.Raycast(new Vector3(distance+distForItems+(preCount + i)*indentBetweenItems, 1000, 0), new Vector3(0,-1,0), Mathf.Infinity);
			float div = 0;
			while(!hit)
			{
				div += 0.1f;//if ray went out of collider (became null) than we need to change ray position
				hit = Physics2D.Raycast(new Vector3(distance+distForItems - div +(preCount + i)*indentBetweenItems, 1000, 0), new Vector3(0,-1,0), Mathf.Infinity);
			}
			Vector2 hitOne = hit.point + hit.normal * 5;
		
			GameObject coin;
			if (type == Item.TYPE.COIN)
			{
				coin = itemPool.GetItemCoin();
				if (coin == null) continue;
				coin.transform.Find("lbl").GetComponent<TextMesh>().text = value.ToString();
			}
			else 
			{
				coin = itemPool.GetItemGas();
				if (coin == null) continue;
			}
			coin.transform.position = new Vector3(hitOne.x, hitOne.y, 0);
			Item item = coin.GetComponent<Item>();
			item.value = value;
			item.gm = this;
			item.ResetItem();
		}
	}
	
	/// <summary>
	/// val is the better of the saved record and this run's distance, and the record label follows
	/// distance once it reaches the record. Passing nextLvl pays nextLvl / 500 * 1000 coins, so the
	/// 1000 m milestone pays 2000. nextLvl is then recomputed from val, so milestones below the
	/// saved record pay nothing and each milestone pays once.
	/// </summary>
	private void distanceWatcher()
	{
		// best distance record
		int val;
		if (previousRecord > distance)
		{
			val = previousRecord;
		} else {
			val = (int)distance;
			maxDistanceView.text = val.ToString() + "m" ;
			
			// Needs a nonzero old record, so a first run on a map never shows the banner.
			if (!newRec && previousRecord != 0)
			{
				newRec = true;
				GameObject.Find("NewRecord").GetComponent<ViewsLabel>().animate(2);
			}
		}
		
		// next level logic
		if (distance > nextLvl)
		{
			Debug.Log("got lvl");
			data.coins += nextLvl/GameSettings.DISTANCE_FOR_LVL * GameSettings.COINS_FOR_LVL;
			coins += nextLvl/GameSettings.DISTANCE_FOR_LVL* GameSettings.COINS_FOR_LVL;
			coinsView.text = data.coins.ToString();
			
			GameObject.Find("bonus").GetComponent<UILabel>().text = "BONUS:"+((nextLvl/GameSettings.DISTANCE_FOR_LVL)* GameSettings.COINS_FOR_LVL);
			GameObject.Find("bonus").GetComponent<ViewsLabel>().animate(2);
			GameObject.Find("NewLvl").GetComponent<ViewsLabel>().animate(2);
		}
		nextLvl = (val/GameSettings.DISTANCE_FOR_LVL+1)*GameSettings.DISTANCE_FOR_LVL;
	}
	
	private void changeSpeedometrsValue()
	{
		// Speed is this step's displacement per second over MAX_SPEED_FOR_CARS; RPM is the rear
		// wheel's absolute angular velocity over MAX_RPM. Both are scaled to Speedometr.COUNT.
		forSpeed.SetValue((lastPosition - caseCar.transform.position).magnitude/Time.deltaTime / GameSettings.MAX_SPEED_FOR_CARS * Speedometr.COUNT);
		forRPM.SetValue(Mathf.Abs(wheel.rigidbody2D.angularVelocity) / GameSettings.MAX_RPM * Speedometr.COUNT);	
	}
	
	public void gameOver()
	{
		// The guard makes the body run once per session, although an empty tank and the head can
		// both call it.
		if (!GameManager.isGameOver)
		{
			// PlayerPrefs.GetInt returns 0 for a missing key. nextad counts every game over; above
			// 2 (every third time) it resets and an interstitial is loaded, unless noads is 1.
			PlayerPrefs.SetInt("nextad", PlayerPrefs.GetInt("nextad") + 1);
			if (PlayerPrefs.GetInt("noads") != 1)
			{
				if (PlayerPrefs.GetInt("nextad") > 2)
				{
					PlayerPrefs.SetInt("nextad", 0);
					AdmobAd.Instance().Init("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
					AdmobAd.Instance().LoadInterstitialAd();
				}
			}

			// Every fourteenth game over sets the specialoffer flag.
			PlayerPrefs.SetInt("nextsale", PlayerPrefs.GetInt("nextsale") + 1);
			if (PlayerPrefs.GetInt("nextsale") > 13) 
			{ 
				PlayerPrefs.SetInt("specialoffer", 1); 
				PlayerPrefs.SetInt("nextsale", 0); 
			}
			
			PlayerPrefs.SetInt("nextrateasking", PlayerPrefs.GetInt("nextrateasking") + 1);
			// The seventh game over since the last prompt raises the rate flags, unless
			// rateaskingnever or specialoffer is 1. Setting nextad to 3 makes the next game over
			// load an ad.
			if (PlayerPrefs.GetInt("nextrateasking") > 6 && PlayerPrefs.GetInt("rateaskingnever") != 1 && PlayerPrefs.GetInt("specialoffer") != 1)
			{
				PlayerPrefs.SetInt("rateasked", 1);
				PlayerPrefs.SetInt("nextad", 3);
				PlayerPrefs.SetInt("rateasking", 1);
				PlayerPrefs.SetInt("nextrateasking", 0);
			}

			AppSoundManager.Get().StopMusic();
			AppSoundManager.Get().PlayMusicNotLoop(Music.Type.GameOverMusic);
			rearBuks.emit = false;
			frontBuks.emit = false;
			GameManager.isGameOver = true;

			// Stores this run's whole-metre distance for the map before saving.
			data.SetDistanceForLvl(this.numberTerrain, (int) distance);
			data.save();
			hideUi();
			// stopWheels zeroes both wheels' spin every 0.2 s for as long as this component runs
			// coroutines.
			StartCoroutine(stopWheels());
			StartCoroutine(showGameOverInfo());
 		    AppConstant.GameName = "Level" +data.currentLvl;

            Instantiate(Resources.Load("Friendswall"));
		    // The score is the truncated distance as text, sent 0.4 s later.
		    StartCoroutine(submitfbscore(Mathf.Round((int)distance).ToString()));

        }
	}

	IEnumerator submitfbscore(string score)
	{
		yield return new WaitForSeconds(0.4f);
		GameObject.Find("FBmanager").GetComponent<fb_leaderboard> ().savescore (score);
	}
	
	private IEnumerator stopWheels()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.2f);
			rearWheelMotor.rigidbody2D.angularVelocity = 0;
			frontWheelMotor.rigidbody2D.angularVelocity = 0;
		}
		
	}
	
	private void hideUi()
	{
		GameObject.Find("statistics").gameObject.SetActive(false);
		GameObject.Find("Speedometr 1").gameObject.SetActive(false);
		GameObject.Find("Speedometr 2").gameObject.SetActive(false);
		GameObject.Find("Pedals").gameObject.SetActive(false);
		GameObject.Find("btnPause").gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Waits on scaled time, so a pause with timeScale 0 holds the sequence.
	/// </summary>
	private IEnumerator showGameOverInfo()
	{
		// Uses scaled time. Exit appears 8.5 scaled seconds after the crash.
		yield return new WaitForSeconds(3);
		gameOverObj.SetActive(true);
		
		gameOverObj.transform.Find("distance").GetComponent<ViewsLabel>().animateHide(1.5f);
		gameOverObj.transform.Find("distance").GetComponent<UILabel>().text = "Distance: " + (int)distance + "m";
		
		yield return new WaitForSeconds(1.5f);
		
		gameOverObj.transform.Find("coins").GetComponent<ViewsLabel>().animateHide(1.5f);
		gameOverObj.transform.Find("coins").GetComponent<UILabel>().text = "+" + this.coins + " coins";
		
		yield return new WaitForSeconds(1.5f);
		
		gameOverObj.transform.Find("AirTime").GetComponent<ViewsLabel>().animateHide(1.5f);
		gameOverObj.transform.Find("AirTime").GetComponent<UILabel>().text = "Air time: " + airTime;
		
		yield return new WaitForSeconds(1.5f);
		
		gameOverObj.transform.Find("Flip").GetComponent<ViewsLabel>().animateHide(1.5f);
		gameOverObj.transform.Find("Flip").GetComponent<UILabel>().text = "Flip: " + flip;
		
		yield return new WaitForSeconds(1);
		gameOverObj.transform.Find("Exit").gameObject.SetActive(true);
	}

    public void ResumeGame()
    {
        AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);
        this.pausePopup.SetActive(false);
        // After game over the pause button stays hidden, since hideUi has removed the HUD.
        if (!GameManager.isGameOver)
        {
            this.pauseBtn.SetActive(true);
        }
        Time.timeScale = 1f;
        Debug.Log("resume game");
    }

    public void RestartGame()
    {
        AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);
        Time.timeScale = 1f;
        GoTo.LoadGame();
        Debug.Log("restart game");
    }

    public void ExitGame()
    {
        AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);
        Time.timeScale = 1f;
        GoTo.LoadMainMenu();
        Debug.Log("exit game");
    }

    public void PauseGame()
    {
        AppSoundManager.Get().PlaySfx(Sfx.Type.sfx_click);
        this.pausePopup.SetActive(true);
        this.pauseBtn.SetActive(false);
        // Freezes physics steps and scaled-time waits; Resume, Restart and Exit each set the scale
        // back to 1.
        Time.timeScale = 0f;
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Pauses only when going to background during play. Every other call, including the return
        // to foreground, resumes, which also closes a pause the player opened by hand.
        if (pauseStatus && !GameManager.isGameOver)
            PauseGame();
        else 
            ResumeGame ();
    }

    public void UpdateCoinsValue(int count)
    {
        // Adds to the saved total and to the per-run coins count shown on the game-over screen.
        data.coins += count;
        coins += count;
        coinsView.text = data.coins.ToString();
    }

    public void UpdateGas()
    {
        // Refills the tank to full and updates the slider.
        currentGas = GameManager.GAS_COUNT;
        gas.value = currentGas /  GameManager.GAS_COUNT;
    }
}
