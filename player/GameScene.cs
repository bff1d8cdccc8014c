// The "game" scene (a run) and the "test" scene (the components the game scene doesn't hold), built in code
// with only the objects and inspector values the scripts look up or read.
using Thinksquirrel.Phys2D;
using UnityEngine;
using static Build;

public static class GameScene
{
	public static void Register()
	{
		// Each name maps to a builder that creates that scene's objects; "game" is the name
		// GoTo.LoadGame passes.
		Engine.Scenes["game"] = Game;
		Engine.Scenes["test"] = Test;
	}

	static void Camera()
	{
		GameObject cam = Obj("Main Camera");
		// Tagged so the camera can be found by tag, as Unity's Camera.main does.
		cam.tag = "MainCamera";
		cam.With<Camera>();
		cam.With<followcam>();
	}

	static UILabel Banner(string name, GameObject parent = null)
	{
		UILabel label = Label(name, parent);
		// The banner starts invisible; ViewsLabel.animate later sets alpha to 1 and fades it back
		// to 0.
		label.alpha = 0;
		label.gameObject.With<ViewsLabel>();
		return label;
	}

	static Speedometr Speedometer(string name)
	{
		GameObject s = Obj(name);
		Obj("arrow", s);
		return s.With<Speedometr>();
	}

	static void Game()
	{
		// These are the same ten cars with the same names as the registered prefabs, car_01 to
		// car_010.
		for (int i = 1; i <= 10; i++) Assets.Car(i);
		Obj("Input").With<InputManager>();
		Camera();
		GameObject wall = Obj("wall");
		wall.layer = LayerMask.NameToLayer("Wall");
		wall.transform.position = new Vector3(-80, 0, 0);
		wall.With<BoxCollider2D>();

		GameObject terrain = Obj("TerrainMy");
		foreach (string name in new[] { "BodyMesh", "TopMesh" })
		{
			GameObject mesh = Obj(name, terrain);
			mesh.With<MeshFilter>();
			mesh.With<MeshRenderer>();
		}
		Obj("BodyCollider", terrain);
		terrain.With<Terrain2D>(t =>
		{
			t.terrain2dAsset = Resources.Load<TextAsset>("terrain");
			t.updateX = 5;
			// 500 units ahead, so the items' rays (300 ahead) and the rope's far anchor (1121 when the car passes 700) find ground.
			t.lenght = 500;
			t.followAnObject = true;
			t.layers = new Layers[0];
			// Empty, as on a component whose chunks were never generated in the editor: Start spawns them.
			t.BodyMeshGameObj = new GameObject[0];
			t.BodyCollGameObj = new GameObject[0];
			t.TopMeshGameObj = new GameObject[0];
		});

		Obj("buks_effectRear").With<ParticleEmitter>();
		Obj("buks_effectFront").With<ParticleEmitter>();
		foreach (string name in new[] { "Airbonus", "NewRecord", "NewLvl", "Flipbonus", "bonus" }) Banner(name);
		GameObject stats = Obj("statistics");
		// Both labels are named count, so they can only be told apart by their parent, as
		// Coins/count and Record Distance/count.
		Label("count", Obj("Coins", stats));
		Label("count", Obj("Record Distance", stats));
		Obj("gas counter", stats).With<UISlider>();
		Label("distanceInLvl", stats);
		Speedometr speed = Speedometer("Speedometr 1");
		Speedometr rpm = Speedometer("Speedometr 2");
		Obj("Pedals");
		GameObject pauseBtn = Obj("btnPause");
		// These start inactive; the active flag is the third argument of Obj.
		GameObject pausePopup = Obj("pausePopup", null, false);
		GameObject gameOver = Obj("GameOver", null, false);
		// These banners sit under the inactive GameOver object, so they stay hidden until it is
		// activated; Exit is also inactive in its own right.
		foreach (string name in new[] { "distance", "coins", "AirTime", "Flip" }) Banner(name, gameOver);
		Obj("Exit", gameOver, false);
		ObjectPoolMy pool = Obj("ItemPool").With<ObjectPoolMy>();

		// Built last, so every object its fields point to already exists when the setter runs.
		Obj("GameManager").With<GameManager>(g =>
		{
			g.gameOverObj = gameOver;
			g.forSpeed = speed;
			g.forRPM = rpm;
			g.pausePopup = pausePopup;
			g.pauseBtn = pauseBtn;
			g.itemPool = pool;
		});
	}

	static void Test()
	{
		Camera();
		// car_01 must exist before the cheats setup below, which finds it by name and takes its
		// case.
		Assets.Car(1);

		GameObject vehicle = Obj("PlayerCar");
		vehicle.With<Rigidbody2D>();
		// The two wheel joints are children of PlayerCar and become the Vehicle2D's wheel list,
		// the set that SetTorque drives.
		WheelJoint2DExt[] wheels = { Obj("wheel 1", vehicle).With<WheelJoint2DExt>(), Obj("wheel 2", vehicle).With<WheelJoint2DExt>() };
		vehicle.With<Vehicle2D>(v => v.wheels = wheels);
		vehicle.With<PlayerCarController>();

		Obj("RearWheel").With<WheelJoint2DExt>().gameObject.With<RearWheel>();
		GameObject ball = Obj("TestObject");
		ball.With<Rigidbody2D>();
		ball.With<TestObject>();
		GameObject piece = Obj("piece");
		Engine.MakeAsset(piece);
		Obj("TestTerrainManager").With<TestTerrainManager>(m => { m.prefabToPlace = piece; m.watchForObject = ball; });

		GameObject head = Obj("Head");
		head.With<MeshCollider>();
		// The chained assignment gives zDrive and angularYZDrive the same drive value: position
		// mode, maximum force 100.
		head.With<ConfigurableJoint>(j => j.zDrive = j.angularYZDrive = new JointDrive { mode = JointDriveMode.Position, maximumForce = 100 });
		head.With<HeadManager>();
		GameObject body = Obj("DriverBody");
		body.With<MeshCollider>();
		body.With<DriverBodyCtrl>();
		GameObject part = Obj("ItemCar");
		part.With<HingeJoint2D>();
		part.With<ItemCar>();
		// Unlike the game scene's wall, this one has only the layer: no collider and no position.
		Obj("wall").layer = LayerMask.NameToLayer("Wall");
		GameObject cheats = Obj("Cheats");
		cheats.With<CheatsManager>(c => { c.popup = Obj("cheatsPopup", cheats, false); c.car = GameObject.Find("car_01").transform.Find("case").gameObject; });
	}
}
