/*
 * xUnit checks of a run in the game scene, driven through Play's text commands that send messages,
 * advance frames, report hits and triggers, and turn, move or drive the car. Every test begins
 * with Play.Fresh, either directly or through StartRun, and then enters the game with MainMenu
 * GoGame. The tests then read scene objects, labels, physics state and saved preferences. StartRun
 * and Land are the shared setup, and Coins reads the run's coin label. The cases cover the run's
 * end, bonuses, fuel, pause, gauges, terrain streaming, the rope gap, item pooling, suspension and
 * sound.
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class GameTests
{
	/// <summary>
	/// For a map other than 1, unlocks it and makes it current before GoGame, so the run starts on
	/// that map; the two frames let the scene switch finish before its name is checked.
	/// </summary>
	static void StartRun(int map = 1)
	{
		Play.Fresh();
		if (map != 1)
		{
			GameData.Get().UnlockLvl(map);
			GameData.Get().currentLvl = map;
		}
		Play.Run("send MainMenu GoGame", "frames 2");
		Assert.Equal("game", Application.loadedLevelName);
	}

	/// <summary>
	/// Reports contact of both wheels with the terrain object; most tests do this before pressing
	/// gas or driving.
	/// </summary>
	static void Land() => Play.Run("hit \"rear wheel\" TerrainMy", "hit \"front wheel\" TerrainMy");
	static string Coins() => Play.Text("Coins/count");

	[Fact]
	public void ARunDrivesTheChosenCarAndEndsOnceOnAHeadHit()
	{
		StartRun();
		// Only the chosen car exists: car_02 is absent and the camera follows car_01's case.
		Assert.Null(Play.Obj("car_02"));
		Assert.Same(Play.Obj("car_01/case").transform, Play.Get<followcam>("Main Camera").target);
		AudioSource music = Play.Get<AudioSource>("AppSoundManager");
		Assert.True(music.isPlaying && music.loop && music.clip.name == "Hustle");
		Land();
		// After 51 frames of gas the rear wheel is expected to spin with negative angular velocity
		// and the engine pitch to rise. The gauge should read 50/52, about 0.9615, compared to
		// three decimals.
		Play.Run("send Input btnGasPress", "frames 51");
		Assert.True(Play.Get<Rigidbody2D>("rear wheel").angularVelocity < 0);
		Assert.True(AppSoundManager.car.pitch > AppSoundManager.startPitch);
		Assert.Equal(50f / 52f, Play.Get<UISlider>("gas counter").value, 3);
		// At 510 of the map's 1000 m the run is expected to have paid 1000 coins, with the bonus
		// label still fading (alpha between 0.5 and 0.99).
		Play.Drive("car_01", 510);
		Assert.Equal("510m/1000m", Play.Text("distanceInLvl"));
		Assert.Equal("1000", Coins());
		Assert.InRange(Play.Get<UILabel>("bonus").alpha, 0.5f, 0.99f);
		Assert.Equal(Play.Obj("car_01/case").transform.position.x, Play.Get<Camera>("Main Camera").transform.position.x);
		// The coin's value is read before it is collected, so the end screen can be checked for
		// 1000 plus that value.
		int coin = Play.Get<Item>("coin(Clone)").value;

		// The coin, the head hit and a second explicit gameOver happen together. The run should
		// still end once: nextad rises only to 1, the pedals are gone and the wheel is stopped.
		Play.Run("trigger \"coin(Clone)\" case", "hit car_01/rider/head TerrainMy", "send GameManager gameOver", "frames 30");
		Assert.True(GameManager.isGameOver);
		Assert.Equal(510, GameData.Get().GetDistanceForLvl(1));
		Assert.Equal(1, PlayerPrefs.GetInt("nextad"));
		Assert.Null(Play.Obj("Pedals"));
		Assert.Equal(0, Play.Get<Rigidbody2D>("rear wheel").angularVelocity);
		// 410 frames after game over the summary is fully shown but Exit is still hidden; by 440
		// frames Exit has appeared.
		Play.Run("frames 380");
		Assert.Equal("Distance: 510m", Play.Text("GameOver/distance"));
		Assert.Equal(1, Play.Get<UILabel>("GameOver/distance").alpha);
		Assert.Equal("+" + (1000 + coin) + " coins", Play.Text("GameOver/coins"));
		Assert.False(Play.Obj("GameOver/Exit").activeSelf);
		Play.Run("frames 30");
		Assert.True(Play.Obj("GameOver/Exit").activeSelf);
		Play.Run("send GameManager ExitGame", "frames 2");
		Assert.Equal("main menu", Application.loadedLevelName);
	}

	[Fact]
	public void BonusesPayForAirTimeFlipsAndNewLevelsOnly()
	{
		StartRun();
		// 260 frames airborne build an air bonus of 450, which is paid into the coin label on
		// landing.
		Play.Run("frames 260");
		Assert.Equal("Air Bonus: +450", Play.Text("Airbonus"));
		Land();
		Play.Run("frames 1");
		Assert.Equal("450", Coins());
		// Turning 170 and then back by -170 pays nothing. Turning 170 and then 175 more pays the
		// flip bonus, taking coins from 450 to 1450.
		Play.Run("turn car_01/case 170", "frames 1", "turn car_01/case -170", "frames 1");
		Assert.Equal("450", Coins());
		Play.Run("turn car_01/case 170", "frames 1", "turn car_01/case 175", "frames 1");
		Assert.Equal("Flip: +1000", Play.Text("Flipbonus"));
		Assert.Equal("1450", Coins());

		// With a saved best of 730 on map 1, the first drive is expected to pay nothing and the
		// 108 after it to pay 2000.
		Play.Fresh();
		GameData.Get().SetDistanceForLvl(1, 730);
		Play.Run("send MainMenu GoGame", "frames 2");
		Land();
		Play.Drive("car_01", 900);
		Assert.Equal("0", Coins());
		Play.Drive("car_01", 108);
		Assert.Equal("2000", Coins());
	}

	[Fact]
	public void FuelFallsWithThePedalAndAnEmptyTankEndsTheRun()
	{
		StartRun();
		Land();
		// A press of a single frame leaves the gauge exactly full.
		Play.Run("frames 60", "send Input btnGasPress", "frames 1", "send Input btnGasNotPress", "frames 60");
		Assert.Equal(1, Play.Get<UISlider>("gas counter").value);
		// Fuel falls only while the pedal is held: 55 frames of gas bring the gauge to 50/52, and
		// 200 released frames leave it there.
		Play.Run("send Input btnGasPress", "frames 55");
		Assert.Equal(50f / 52f, Play.Get<UISlider>("gas counter").value, 3);
		Play.Run("send Input btnGasNotPress", "frames 200");
		Assert.Equal(50f / 52f, Play.Get<UISlider>("gas counter").value, 3);
		// 1300 more frames of gas empty the tank; that ends the run and counts one ad, as a head
		// hit does.
		Play.Run("send Input btnGasPress", "frames 1300");
		Assert.True(GameManager.isGameOver);
		Assert.Equal(1, PlayerPrefs.GetInt("nextad"));
	}

	[Fact]
	public void GameOverCountsAdsOffersAndRatingRequests()
	{
		StartRun();
		// Counters are set just before two game overs. The expected results are nextad 0,
		// specialoffer 1, nextsale 0 and nextrateasking 7, with rateasking still 0.
		PlayerPrefs.SetInt("nextad", 2);
		PlayerPrefs.SetInt("nextsale", 13);
		PlayerPrefs.SetInt("nextrateasking", 6);
		Play.Run("send GameManager gameOver", "send GameManager gameOver");
		Assert.Equal(0, PlayerPrefs.GetInt("nextad"));
		Assert.Equal(1, PlayerPrefs.GetInt("specialoffer"));
		Assert.Equal(0, PlayerPrefs.GetInt("nextsale"));
		Assert.Equal(7, PlayerPrefs.GetInt("nextrateasking"));
		Assert.Equal(0, PlayerPrefs.GetInt("rateasking"));

		// After the offer flag is cleared, a restarted run's game over is expected to raise
		// rateasking to 1, set nextad to 3 and reset nextrateasking to 0.
		PlayerPrefs.SetInt("specialoffer", 0);
		Play.Run("send GameManager RestartGame", "frames 2", "send GameManager gameOver");
		Assert.Equal(1, PlayerPrefs.GetInt("rateasking"));
		Assert.Equal(3, PlayerPrefs.GetInt("nextad"));
		Assert.Equal(0, PlayerPrefs.GetInt("nextrateasking"));
	}

	[Fact]
	public void PauseStopsTheGameAndResumeRestartsIt()
	{
		StartRun();
		// The pause message freezes time (timeScale 0) and swaps the pause button for the popup;
		// resuming restores both, and the fuel gauge then drains as usual.
		Play.Run("send GameManager OnApplicationPause true", "frames 1");
		Assert.Equal(0, Time.timeScale);
		Assert.NotNull(Play.Obj("pausePopup"));
		Assert.Null(Play.Obj("btnPause"));
		Play.Run("send GameManager OnApplicationPause false");
		Assert.Equal(1, Time.timeScale);
		Assert.Null(Play.Obj("pausePopup"));
		Assert.NotNull(Play.Obj("btnPause"));
		Play.Run("send Input btnGasPress", "frames 60");
		Assert.Equal(50f / 52f, Play.Get<UISlider>("gas counter").value, 3);
		Play.Run("send GameManager PauseGame", "send GameManager ExitGame", "frames 2");
		Assert.Equal("main menu", Application.loadedLevelName);
		// After leaving the game, no live car sound source remains.
		Assert.False(AppSoundManager.car);
	}

	[Fact]
	public void SpeedometersFollowSpeedAndWheelSpin()
	{
		StartRun();
		Land();
		// After landing and 40 frames, speedometer 1's arrow rests at 150 degrees. Forty one-unit
		// moves swing it to 0. DeltaAngle folds wrap-around, so for example a z of 359.6 counts as
		// -0.4. Speedometer 2 stays at 150.
		Play.Run("frames 40");
		Assert.Equal(150, Play.Obj("Speedometr 1/arrow").transform.eulerAngles.z, 2);
		for (int i = 0; i < 40; i++) Play.Run("move car_01 1 0", "frames 1");
		Assert.Equal(0, Mathf.DeltaAngle(0, Play.Obj("Speedometr 1/arrow").transform.eulerAngles.z), 1);
		Assert.Equal(150, Play.Obj("Speedometr 2/arrow").transform.eulerAngles.z, 2);
	}

	[Fact]
	public void TerrainStreamsAheadOfTheCarWithTheWallBehindAndARopeOverTheGap()
	{
		StartRun();
		Terrain2D terrain = Play.Get<Terrain2D>("TerrainMy");
		// 100 collider pieces, each a real polygon with at least 3 points. A downward ray at x =
		// 12 must meet the ground at height times the noise module's value there, to two decimals.
		Assert.Equal(100, terrain.BodyCollGameObj.Length);
		Assert.All(terrain.BodyCollGameObj, c => Assert.True(c.GetComponent<PolygonCollider2D>().points.Length > 2));
		RaycastHit2D hit = Physics2D.Raycast(new Vector2(12, 1000), new Vector2(0, -1), Mathf.Infinity);
		Assert.Equal(terrain.height * terrain.terrain.module.GetInstant(12, 0, 0), hit.point.y, 2);
		Land();
		// Driving back to -6 shows that ground exists behind the start, at x = -3.
		Play.Drive("car_01", -6);
		Assert.True(Physics2D.Raycast(new Vector2(-3, 1000), new Vector2(0, -1), Mathf.Infinity));
		Play.Drive("car_01", 806);
		float x = Play.Obj("car_01/case").transform.position.x;
		// At around 806 the wall trails the car by 80. The last terrain piece (plus 5) lies 495 to
		// 505 ahead. No item is left more than 120 behind the wall.
		Assert.Equal(x - 80, Play.Obj("wall").transform.position.x, 1);
		Assert.InRange(terrain.BodyCollGameObj.Last().transform.position.x + 5 - x, 495, 505);
		Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Item"), i => i.transform.position.x + 120 < x - 80);
		// The rope over the gap has 12 children, and nothing lies under x = 1050, which is where
		// the gap is.
		Assert.NotNull(Play.Obj("RopeNew(Clone)"));
		Assert.Equal(6 + 6, Play.Obj("RopeNew(Clone)").transform.childCount);
		Assert.False(Physics2D.Raycast(new Vector2(1050, 1000), new Vector2(0, -1), Mathf.Infinity));
		// After going 350 forward and 300 back, the ground at 900 remains and the gap at 1050 is
		// still open; after a further 300 back, ground under 560 is found again.
		Play.Drive("car_01", 350);
		Play.Drive("car_01", -300);
		Assert.True(Physics2D.Raycast(new Vector2(900, 1000), new Vector2(0, -1), Mathf.Infinity));
		Assert.False(Physics2D.Raycast(new Vector2(1050, 1000), new Vector2(0, -1), Mathf.Infinity));
		Play.Drive("car_01", -300);
		Assert.True(Physics2D.Raycast(new Vector2(560, 1000), new Vector2(0, -1), Mathf.Infinity));
	}

	[Fact]
	public void OnShorterTerrainTheRopeWaitsForTheGroundPastItsGap()
	{
		Play.Fresh();
		Play.Run("send MainMenu GoGame", "frames 1");
		// The terrain length is shortened to 200 after the scene's first frame and before the
		// next.
		Play.Get<Terrain2D>("TerrainMy").lenght = 200;
		Play.Run("frames 1");
		Land();
		// Wait(60000) returns false if the drive has not finished within 60 s, so a stuck drive
		// fails the test instead of blocking it; the task itself is not stopped.
		Assert.True(Task.Run(() => Play.Drive("car_01", 810)).Wait(60000));
		Assert.Null(Play.Obj("RopeNew(Clone)"));
		Play.Drive("car_01", 120);
		// With the shorter terrain, no rope exists at 810; after 120 more, its second anchor sits
		// at x = 1121, compared to whole units.
		Assert.Equal(1121, Play.Obj("RopeNew(Clone)/Rope Anchor2").transform.position.x, 0);
	}

	[Fact]
	public void CoinGroupsAndFuelCansAreLaidOnTheGroundAndPaidOnTouch()
	{
		StartRun();
		Land();
		// The first coin group has at least 5 coins. Their total is a multiple of 5 from 50 to
		// 199, and the values appear in descending order.
		GameObject[] coins = GameObject.FindGameObjectsWithTag("Item");
		int[] values = coins.Select(c => c.GetComponent<Item>().value).ToArray();
		Assert.True(values.Length >= 5 && values.Sum() % 5 == 0 && values.Sum() >= 50 && values.Sum() < 200);
		Assert.Equal(values.OrderByDescending(v => v), values);
		foreach (GameObject c in coins)
		{
			// Each coin lies 0 to 6 units above the ground directly under it.
			RaycastHit2D ground = Physics2D.Raycast(new Vector2(c.transform.position.x, 1000), new Vector2(0, -1), Mathf.Infinity);
			Assert.InRange(c.transform.position.y - ground.point.y, 0, 6);
		}
		// Touching by the case and by a wheel should pay values[0] only once and hide coins[0].
		Play.Run("trigger \"coin(Clone)\" case", "trigger \"coin(Clone)\" \"rear wheel\"", "frames 40");
		Assert.Equal(values[0].ToString(), Coins());
		Assert.False(coins[0].activeSelf);

		Play.Run("send Input btnGasPress", "frames 100");
		Play.Drive("car_01", 600);
		// After 600 more, exactly one fuel can is laid. Picking it up refills the gauge to 1, and
		// coins[0] has been reused further on, past x = 500.
		Assert.Single(GameObject.FindGameObjectsWithTag("Item"), i => i.GetComponent<Item>().typeOfItem == Item.TYPE.GAS);
		Play.Run("trigger \"gas(Clone)\" case", "frames 1");
		Assert.Equal(1, Play.Get<UISlider>("gas counter").value);
		Assert.True(coins[0].activeSelf && coins[0].transform.position.x > 500);
	}

	[Fact]
	public void ThePoolSkipsItemsWhenAllAreUsedAndHandsOutLeftBehindOnesAgain()
	{
		StartRun();
		Land();
		GameObject first = GameObject.FindGameObjectsWithTag("Item")[0];
		ObjectPoolMy pool = Play.Get<ObjectPoolMy>("ItemPool");
		// Takes every coin the pool will hand out, resetting each and parking it at x = 2000,
		// until GetItemCoin returns null.
		for (GameObject c; (c = pool.GetItemCoin()) != null; c.transform.position = new Vector3(2000, 0)) c.GetComponent<Item>().ResetItem();
		Play.Drive("car_01", 420);
		// With the pool drained, nothing is laid between 550 and 1000; after 210 more, the first
		// coin, left behind, is handed out again past 850.
		Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Item"), i => i.transform.position.x is > 550 and < 1000);
		Play.Drive("car_01", 210);
		Assert.True(first.activeSelf && first.transform.position.x > 850);
	}

	[Fact]
	public void SuspensionPushesThePairApartAndArrowsDriveItsMotor()
	{
		StartRun();
		// On the first frame the suspension pair is pushed apart: the upper body moves up and
		// SusBot moves down.
		Play.Run("frames 1");
		Assert.True(Play.Get<Rigidbody2D>("BackSuspension").velocity.y > 0);
		Assert.True(Play.Get<Rigidbody2D>("BackSuspension/SusBot").velocity.y < 0);
		// Move with LeftArrow held turns on the hinge motor at speed 300; Move after the key is
		// released turns it off.
		Play.Run("key LeftArrow down", "send BackSuspension Move 300", "send BackSuspension Move 300");
		HingeJoint2D hinge = Play.Get<HingeJoint2D>("BackSuspension/SusBot");
		Assert.True(hinge.useMotor);
		Assert.Equal(300, hinge.motor.motorSpeed);
		Play.Run("key LeftArrow up", "send BackSuspension Move 300");
		Assert.False(hinge.useMotor);
	}

	[Fact]
	public void SoundFollowsTheTypesAndTheSavedMuteFlags()
	{
		Play.Fresh();
		// Music is switched off and saved before the restart, so the new start reads the flag.
		GameData.Get().music = false;
		GameData.Get().save();
		Play.Restart();
		Play.Run("send MainMenu GoGame");
		// Index 0 is expected to be the music source and index 1 the click effects. At game over
		// the music plays GameOverNew once, muted. The car source holds sfx_Gas and is silent
		// (volume 0) one frame later.
		AudioSource[] sources = Play.Obj("AppSoundManager").GetComponents<AudioSource>();
		Assert.Equal("sfx_click", sources[1].clip.name);
		Play.Run("frames 2", "send GameManager gameOver");
		Assert.Equal("GameOverNew", sources[0].clip.name);
		Assert.False(sources[0].loop);
		Assert.True(sources[0].mute);
		Assert.Equal("sfx_Gas", AppSoundManager.car.clip.name);
		Play.Run("frames 1");
		Assert.Equal(0, AppSoundManager.car.volume);
	}
}
