/*
 * Three tests load the "test" scene on a fresh save, drive it with typed commands, and then check
 * component state and GUI labels. Each Play.Run fails the test on a refused command or a script
 * error, so every step must succeed. Tests run one at a time because they share static state such
 * as the save and GUI.Labels.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TestSceneTests
{
	[Fact]
	public void CarTuningAppliesTheSlidersAndAddsWheels()
	{
		Play.Fresh("test");
		Play.Run("gui \"Show properties\"", "frames 1");
		Assert.Contains("Rear Wheel Size =2", GUI.Labels);
		Play.Run("slide 0 3", "slide 4 7", "slide 8 300", "frames 1");
		Assert.Contains("Rear Wheel Size =3", GUI.Labels);
		// The collider radius is compared to three decimal places against the slider value 3 set
		// above.
		Assert.Equal(1.974f * 3, Play.Get<CircleCollider2D>("rear wheel").radius, 3);
		Car car = Play.Get<Car>("car_01");
		// Mass 7 and start speed 300 come from the earlier slides 4 and 8, and are checked only
		// after Save Start Value.
		Play.Run("gui \"Save Start Value\"", "frames 1");
		Assert.Equal(7, Play.Get<Rigidbody2D>("rear wheel").mass);
		Assert.Equal(300, car.startSpeed);
		Play.Run("gui AddWheel", "frames 1");
		Assert.Single(car.wheels);
		Assert.Contains("Wheel_0 Anchor =5", GUI.Labels);
		Assert.Equal(5, Play.Obj("case").GetComponents<HingeJoint2D>().Last().anchor.x);
		Play.Run("slide 15 10", "frames 1");
		for (int i = 0; i < 60; i++) Play.Run("send car_01 doMoveBackward");
		Assert.InRange(car.wheelsMotor[0].rig.angularVelocity, 300, 306);
	}

	[Fact]
	public void PrototypeControlsDriveTheirJointsAndBodies()
	{
		Play.Fresh("test");
		Play.Run("frames 1", "send PlayerCar doMoveForward", "frames 1");
		Assert.Equal(500, Play.Get<Thinksquirrel.Phys2D.WheelJoint2DExt>("PlayerCar/wheel 1").motor.motorSpeed);
		Play.Run("frames 1");
		Assert.True(Play.Get<Rigidbody2D>("PlayerCar").angularVelocity < 0);
		Play.Run("key RightArrow down", "frames 1");
		Assert.Equal(9.8f, Play.Get<Thinksquirrel.Phys2D.WheelJoint2DExt>("RearWheel").motor.motorSpeed, 2);
		Play.Run("key RightArrow up", "touch 700", "frames 1");
		Assert.True(Play.Get<Rigidbody2D>("TestObject").velocity.x > 0);
		Play.Run("touch none");
		// Moving TestObject 800 units in eight steps raises the spawned piece count from 1 to 4.
		Assert.Equal(1, Engine.Objects.Count(o => o.name == "piece(Clone)"));
		for (int i = 0; i < 8; i++) Play.Run("move TestObject 100 0", "frames 1");
		Assert.Equal(4, Engine.Objects.Count(o => o.name == "piece(Clone)"));

		Play.Run("hit3d Head DriverBody");
		Assert.Equal(JointDriveMode.None, Play.Get<ConfigurableJoint>("Head").angularYZDrive.mode);
		Play.Run("hit ItemCar wall");
		// The joint stays enabled after hitting the wall and is disabled only by the PlayerCar
		// hit.
		Assert.True(Play.Get<HingeJoint2D>("ItemCar").enabled);
		Play.Run("hit ItemCar PlayerCar");
		Assert.False(Play.Get<HingeJoint2D>("ItemCar").enabled);
	}

	[Fact]
	public void CheatsResetTheTestCarAndGodModeKeepsTheHead()
	{
		Play.Fresh("test");
		Play.Run("send Cheats showPopup");
		Assert.True(Play.Obj("Cheats/cheatsPopup").activeSelf);
		Play.Run("turn car_01/case 90", "send Cheats resetCar");
		// resetCar turns the case back from 90 degrees to 0 and also closes the popup.
		Assert.Equal(0, Play.Obj("car_01/case").transform.eulerAngles.z, 2);
		Assert.False(Play.Obj("Cheats/cheatsPopup").activeSelf);
		Play.Run("send Cheats showPopup", "send Cheats godMode", "hit3d Head DriverBody");
		Assert.False(Play.Obj("Cheats/cheatsPopup").activeSelf);
		// After godMode, the same head hit as in the previous test leaves the drive on Position
		// instead of None.
		Assert.Equal(JointDriveMode.Position, Play.Get<ConfigurableJoint>("Head").angularYZDrive.mode);
	}
}
