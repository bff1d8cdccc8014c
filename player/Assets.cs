// The player's Resources: the prefabs the scripts load by path, and blank placeholders for the art and sounds.
using System.Collections.Generic;
using Thinksquirrel.Phys2D;
using Thinksquirrel.Phys2DExamples;
using UnityEngine;
using static Build;

public static class Assets
{
	/// <summary>
	/// Order matters: the wheel physics material is registered before any car or suspension is
	/// built, because Suspension loads it by path for each wheel.
	/// </summary>
	public static void Register()
	{
		Resources.Register("map/bg", new Material());
		Resources.Register("matherial/wheel", new PhysicsMaterial2D());
		// Five of each, one set per index; for example, i = 3 gives map/Ground3, map/Cap3,
		// Backgrounds/BG_3 and matherial/map3.
		for (int i = 1; i <= 5; i++)
		{
			Resources.Register("map/Ground" + i, new Material());
			Resources.Register("map/Cap" + i, new Material());
			Resources.Register("Backgrounds/BG_" + i, new Texture2D(1, 1));
			Resources.Register("matherial/map" + i, new PhysicsMaterial2D());
		}
		// One blank clip goes under each name in the two lists, so the sound manager, which loads
		// by list index, finds a clip for each listed name.
		foreach (string clip in Music.musicFiles) Resources.Register(clip, new AudioClip());
		foreach (string clip in Sfx.sfxFiles) Resources.Register(clip, new AudioClip());
		// This is plain concatenation: i = 1 gives car_01, but i = 10 gives car_010.
		for (int i = 1; i <= 10; i++) Resources.Register("car_0" + i, Car(i));
		Resources.Register("suspensionPf", Suspension("suspensionPf", null, "wheel", 0));
		// global:: is needed because inside this class the bare name Item in an expression
		// resolves to the Item method, not the Item type.
		Resources.Register("coin", Item("coin", global::Item.TYPE.COIN));
		Resources.Register("gas", Item("gas", global::Item.TYPE.GAS));
		// The FBmanager child is attached before the wall is registered, so the prefab carries it.
		GameObject wall = Obj("Friendswall");
		Obj("FBmanager", wall).With<fb_leaderboard>();
		Resources.Register("Friendswall", wall);
		Resources.Register("RopePieceNew", RopePiece("RopePieceNew"));
		Resources.Register("RopeNew", Rope());
	}

	/// <summary>A car as the scripts find it: case, the two suspensions with their wheels, rider and head.</summary>
	public static GameObject Car(int n, GameObject parent = null)
	{
		GameObject car = Obj("car_0" + n, parent);
		GameObject body = Obj("case", car);
		body.layer = LayerMask.NameToLayer("Car");
		body.With<Rigidbody2D>(b => b.mass = 2.5f);
		body.With<UISprite>();
		body.With<BoxCollider2D>();
		body.With<Case>();
		// The suspensions sit at local x -3 and 7, y -5.9, under the case; the hinge anchors below
		// use the same points, so each hinge pins the case where its suspension hangs.
		GameObject back = Suspension("BackSuspension", body, "rear wheel", -3);
		GameObject front = Suspension("FrontSuspension", body, "front wheel", 7);
		body.With<HingeJoint2D>(h => { h.connectedBody = back.rigidbody2D; h.anchor = new Vector2(-3, -5.9f); });
		body.With<HingeJoint2D>(h => { h.connectedBody = front.rigidbody2D; h.anchor = new Vector2(7, -5.9f); });
		GameObject head = Obj("head", Obj("rider", car));
		head.With<HingeJoint2D>();
		head.With<CircleCollider2D>();
		head.With<Head>();
		car.With<Car>(c =>
		{
			c.startSpeed = 100;
			c.endSpeed = 900;
			// Car n maps to enum value n - 1, so car_01 gets the first CarConfig.Type.
			c.typeofCar = (CarConfig.Type)(n - 1);
			c.wheels = new List<GameObject>();
			c.wheels4WD = new List<float>();
		});
		return car;
	}

	public static GameObject Suspension(string name, GameObject body, string wheelName, float x)
	{
		GameObject sus = Obj(name, body);
		// This replaces the zero local position that Obj gives under a parent; when body is null,
		// as for suspensionPf, it is the object's own position.
		sus.transform.localPosition = new Vector3(x, -5.9f, 0);
		sus.layer = LayerMask.NameToLayer("Car");
		sus.With<Rigidbody2D>();
		// The slider lets the suspension travel 0.5 either way.
		sus.With<SliderJoint2D>(j => j.limits = new JointTranslationLimits2D { min = -0.5f, max = 0.5f });
		GameObject bot = Obj("SusBot", sus);
		bot.transform.localPosition = new Vector3(0, -0.5f, 0);
		bot.With<Rigidbody2D>();
		bot.With<HingeJoint2D>();
		GameObject wheel = Obj(wheelName, bot);
		wheel.layer = sus.layer;
		wheel.With<Rigidbody2D>();
		wheel.With<HingeJoint2D>();
		wheel.With<CircleCollider2D>(c => { c.radius = 1.974f; c.sharedMaterial = Resources.Load<PhysicsMaterial2D>("matherial/wheel"); });
		wheel.With<tk2dSprite>();
		wheel.With<MotorWheel>();
		sus.With<SuspansionMy>(s =>
		{
			s.Curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
			s.Force = 100;
			s.zeroforce = 0.5f;
			s.antiOscilation = true;
			s.wheel = wheel;
		});
		return sus;
	}

	static GameObject Item(string name, Item.TYPE type)
	{
		GameObject item = Obj(name);
		item.tag = "Item";
		item.With<tk2dSprite>();
		item.With<Animation>();
		item.With<CircleCollider2D>(c => c.isTrigger = true);
		item.With<Item>(i => i.typeOfItem = type);
		// Only coins get the lbl child with a text mesh; gas items have none.
		if (type == global::Item.TYPE.COIN)
		{
			GameObject lbl = Obj("lbl", item);
			lbl.With<MeshRenderer>(r => r.material = new Material());
			lbl.With<TextMesh>();
		}
		return item;
	}

	static GameObject RopePiece(string name, GameObject parent = null)
	{
		GameObject piece = Obj(name, parent);
		piece.With<Rigidbody2D>();
		piece.With<DistanceJoint2DExt>();
		return piece;
	}

	/// <summary>The rope: anchors, the fixed pieces, and the line through them, which RopeCreator extends.</summary>
	static GameObject Rope()
	{
		GameObject rope = Obj("RopeNew");
		List<Transform> line = new List<Transform>();
		// The pieces are added in this order, and the line is drawn through them in list order,
		// from Rope Anchor to Rope Anchor2.
		foreach (string name in new[] { "Rope Anchor", "Rope Top", "Rope 1", "Rope 2", "Rope 3", "Rope Anchor2" })
			line.Add(RopePiece(name, rope).transform);
		rope.With<LineRenderer>();
		// The LineRenderer must be added first, or this GetComponent finds nothing to hand over.
		rope.With<LineRendererTransforms>(l => { l.m_Transforms = line; l.m_LineRenderer = rope.GetComponent<LineRenderer>(); });
		rope.With<RopeCreator>();
		return rope;
	}
}
