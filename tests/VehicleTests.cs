/*
 * Builds a small physics scene and checks how ZENDATRAVehicle behaves when the MainCharacter
 * drives it. The constructor creates a large circular ground collider, a player with Corgi
 * components and an InputManager, and a two-wheeled vehicle body. Some tests step whole frames and
 * steer through the driver's input, while others call the vehicle's acceleration, rotation, stance
 * and sound methods directly. Expected numbers follow from the constructor's maxSpeed of 10 and
 * the values each test sets.
 */
using System.Linq;
using AudioToolKit;
using MoreMountains.CorgiEngine;
using UnityEngine;
using Xunit;

public class VehicleTests : SceneFixture
{
    /// <summary>
    /// Layer index for the ground object; the vehicle's whatIsGround mask is built from it with a
    /// bit shift.
    /// </summary>
    const int GroundLayer = 8;
    readonly MainCharacter driver;
    readonly ZENDATRAVehicle vehicle;

    public VehicleTests()
    {
        // A radius-100 circle centred at y = -100 has its top at y = 0, so nearby it acts as a
        // nearly flat floor.
        var ground = new GameObject("Ground") { layer = GroundLayer };
        ground.AddComponent<CircleCollider2D>().radius = 100f;
        ground.transform.position = new Vector3(0, -100, 0);

        var player = new GameObject("Player");
        player.AddComponent<Character>();
        player.AddComponent<CorgiController>();
        driver = player.AddComponent<MainCharacter>();
        driver.PlayerInputManager = player.AddComponent<InputManager>();

        var body = new GameObject("Vehicle");
        // With the wheels at local y -0.5, they sit at world y 0.4, a short distance above the
        // ground's top at y = 0.
        body.transform.position = new Vector3(0, 0.9f, 0);
        vehicle = body.AddComponent<ZENDATRAVehicle>();
        // whatIsGround is a bit mask, so layer 8 becomes 1 << 8 = 256.
        vehicle.whatIsGround = 1 << GroundLayer;
        vehicle.maxSpeed = 10f;
        for (int i = 0; i < 2; i++)
        {
            var wheel = new GameObject("Wheel");
            wheel.transform.parent = body.transform;
            // i = 0 gives x = -1 and i = 1 gives x = 1, one wheel on each side of the body.
            wheel.transform.localPosition = new Vector3(i * 2 - 1, -0.5f, 0);
            wheel.AddComponent<CircleCollider2D>();
            vehicle.wheels[i] = wheel;
        }
        vehicle.soundVehicleStart = "Start";
        vehicle.soundVehicleIdle = "Idle";
        vehicle.soundVehicleMove = "Move";
        vehicle.soundVehicleEnd = "End";
    }

    /// <summary>
    /// Steering needs both the isDriving flag and the movement input;
    /// InputIsIgnoredWhileNotDrivingOrInTheAir sets only the input to show that the input alone
    /// does not move the vehicle.
    /// </summary>
    void Drive(float input)
    {
        driver.isDriving = true;
        driver.PlayerInputManager.PrimaryMovement = new Vector2(input, 0);
    }

    [Fact]
    public void TheMainCharacterDrivesTheVehicleAndLeavesIt()
    {
        Assert.True(vehicle.VehicleRigidbody2D.isKinematic);
        Host.EnterPlayMode();
        Frames(1);
        var joints = vehicle.GetComponents<WheelJoint2D>();
        Assert.Equal(2, joints.Length);
        Assert.Same(vehicle.wheels[1].GetComponent<Rigidbody2D>(), joints[1].connectedBody);
        // Index 1 matches wheels[1], and the test expects a suspension angle of 90 degrees on that
        // joint.
        Assert.Equal(90f, joints[1].suspension.angle);

        vehicle.EnterVehicle();
        Drive(1f);
        Frames(50);

        Assert.True(vehicle.IsDriven);
        // After 50 frames of full input, the speed should be well under way but must not exceed
        // maxSpeed = 10.
        Assert.InRange(vehicle.VehicleRigidbody2D.velocity.x, 5f, 10f);
        Assert.True(vehicle.transform.position.x > 1f);
        Assert.Single(AudioController.GetPlayingAudioObjects("Start"));
        // Leaving is expected to be refused while the vehicle is moving this fast.
        Assert.False(vehicle.CanLeaveVehicle());

        vehicle.LeaveVehicle();
        Assert.False(vehicle.IsDriven);
        Assert.Equal(0f, vehicle.VehicleRigidbody2D.velocity.x);
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, vehicle.VehicleRigidbody2D.constraints);
        Assert.Single(AudioController.GetPlayingAudioObjects("End"));
        Frames(30);
        // Thirty frames after leaving, no idle sound may still be playing.
        Assert.Empty(AudioController.GetPlayingAudioObjects("Idle"));
    }

    [Fact]
    public void AccelerationBrakesClampsAndCoastsToAHaltOnlyOnTheGround()
    {
        Frames(1);
        var body = vehicle.VehicleRigidbody2D;
        // The return value is discarded; the call refreshes the grounded check before
        // accelerating, and it is repeated after the vehicle is lifted.
        vehicle.IsGrounded();
        vehicle.setHorizontalAxis(1);

        vehicle.AccelerateVehicle();
        Assert.Equal(0.1f, body.velocity.x, 4);
        vehicle.AccelerateVehicle();
        Assert.Equal(0.2f, body.velocity.x, 4);
        vehicle.AccelerateVehicle();
        Assert.Equal(0.35f, body.velocity.x, 4);
        // From 9.9, one more step would pass maxSpeed, so the result is expected to be exactly 10.
        body.velocity = new Vector2(9.9f, 0);
        vehicle.AccelerateVehicle();
        Assert.Equal(10f, body.velocity.x);

        vehicle.setHorizontalAxis(-1);
        vehicle.AccelerateVehicle();
        // Opposite input while moving forward brakes: 10 drops to 9.9.
        Assert.Equal(9.9f, body.velocity.x, 4);
        body.velocity = new Vector2(0.1f, 0);
        vehicle.AccelerateVehicle();
        // Braking from 0.1 crosses zero and ends at -0.05 instead of stopping at 0.
        Assert.Equal(-0.05f, body.velocity.x, 4);
        body.velocity = new Vector2(-4.9f, 0);
        vehicle.AccelerateVehicle();
        // From -4.9, the expected floor of -5 is half the maxSpeed of 10.
        Assert.Equal(-5f, body.velocity.x);
        // With reverse turned off, negative input from rest must leave the speed at 0.
        vehicle.reverse = false;
        body.velocity = Vector2.zero;
        vehicle.AccelerateVehicle();
        Assert.Equal(0f, body.velocity.x);

        // With no input, -0.5 coasts to -0.49, while the small speed 0.205 is expected to snap
        // straight to 0.
        vehicle.setHorizontalAxis(0);
        body.velocity = new Vector2(-0.5f, 0);
        vehicle.AccelerateVehicle();
        Assert.Equal(-0.49f, body.velocity.x, 4);
        body.velocity = new Vector2(0.205f, 0);
        vehicle.AccelerateVehicle();
        Assert.Equal(0f, body.velocity.x);

        // At y = 5 the wheels are far above the ground top, so after IsGrounded the same input
        // must not accelerate.
        vehicle.transform.position = new Vector3(0, 5, 0);
        vehicle.IsGrounded();
        vehicle.setHorizontalAxis(1);
        vehicle.AccelerateVehicle();
        Assert.Equal(0f, body.velocity.x);
    }

    [Fact]
    public void InputIsIgnoredWhileNotDrivingOrInTheAir()
    {
        vehicle.EnterVehicle();
        driver.PlayerInputManager.PrimaryMovement = new Vector2(1, 0);
        Frames(20);
        Assert.Equal(0f, vehicle.VehicleRigidbody2D.velocity.x);

        Drive(1f);
        vehicle.transform.position = new Vector3(0, 5, 0);
        Frames(20);
        Assert.Equal(0f, vehicle.VehicleRigidbody2D.velocity.x);
    }

    [Fact]
    public void MissingWheelsAreDroppedAndTheVehicleNeverGrounds()
    {
        // With only one wheel set to null, the test still expects the wheel list to end up empty
        // and no WheelJoint2D to be added.
        vehicle.wheels[0] = null;
        Frames(1);

        Assert.Empty(vehicle.wheels);
        Assert.Null(vehicle.GetComponent<WheelJoint2D>());
        vehicle.EnterVehicle();
        Drive(1f);
        Frames(10);
        Assert.Equal(0f, vehicle.VehicleRigidbody2D.velocity.x);
    }

    [Fact]
    public void WheelieTorqueAppliesAboveTwiceTheAccelerationUpToItsCap()
    {
        Frames(1);
        // A fixed step of 0.1 scales the torque change into the -1.5 checked below.
        Time.fixedDeltaTime = 0.1f;
        var body = vehicle.VehicleRigidbody2D;
        vehicle.IsGrounded();
        vehicle.setVerticalAxis(1);

        // At speed 0.3 no wheelie torque is expected, but at 1.0 there is.
        body.velocity = new Vector2(0.3f, 0);
        vehicle.RotateVehicle();
        Assert.Equal(0f, body.angularVelocity);

        body.velocity = new Vector2(1f, 0);
        vehicle.RotateVehicle();
        Assert.Equal(-1.5f, body.angularVelocity, 4);
        // At -150 a further step is expected to leave the angular velocity unchanged.
        body.angularVelocity = -150f;
        vehicle.RotateVehicle();
        Assert.Equal(-150f, body.angularVelocity);

        vehicle.setVerticalAxis(-1);
        vehicle.wheelie = false;
        vehicle.RotateVehicle();
        Assert.Equal(-150f, body.angularVelocity);
        vehicle.transform.position = new Vector3(0, 5, 0);
        vehicle.IsGrounded();
        vehicle.RotateVehicle();
        // In the air, the opposite axis changes -150 by +1.5, mirroring the grounded -1.5 step
        // even though wheelie is off.
        Assert.Equal(-148.5f, body.angularVelocity, 4);
    }

    [Fact]
    public void ManualGearsShiftWithinTheirRange()
    {
        vehicle.manualTransmission = true;
        vehicle.gears = new[]
        {
            new Transmission_Options { GearAcceleration = 0.1f, GearMaxSpeed = 3f },
            new Transmission_Options { GearAcceleration = 0.2f, GearMaxSpeed = 6f }
        };
        Frames(1);
        // In gear 0 the maxSpeed should take that gear's GearMaxSpeed of 3.
        Assert.Equal(3f, vehicle.maxSpeed);

        vehicle.setNextGear(true);
        Frames(3);
        Assert.Equal(1, vehicle.getActualGear());
        Assert.Equal(0.2f, vehicle.acceleration);

        // The up-shift request is cleared first so that only the down-shift is pending over the
        // next frames.
        vehicle.setNextGear(false);
        vehicle.setBackGear(true);
        Frames(3);
        Assert.Equal(0, vehicle.getActualGear());
        Assert.Equal(3f, vehicle.maxSpeed);
    }

    [Fact]
    public void FacingFlipsOnlyAboveTheSpeedThreshold()
    {
        Frames(1);
        vehicle.VehicleRigidbody2D.velocity = new Vector2(-0.2f, 0);
        Frames(1);
        // A speed of -0.2 stays under the flip threshold, so the scale and the facing remain to
        // the right.
        Assert.Equal(1f, vehicle.transform.localScale.x);
        Assert.Equal(Character.FacingDirections.Right, vehicle.GetDriverFacing());

        vehicle.VehicleRigidbody2D.velocity = new Vector2(-1f, 0);
        Frames(1);
        Assert.Equal(-1f, vehicle.transform.localScale.x);
        Assert.Equal(-1, vehicle.vehicleFacing);
        Assert.Equal(Character.FacingDirections.Left, vehicle.GetDriverFacing());
    }

    [Fact]
    public void StanceAndEngineSoundFollowSpeedAndSlope()
    {
        vehicle.maxStanceAtSlopeAngle = 20f;
        vehicle.soundVehicleIdlePitchMin = 1f;
        vehicle.soundVehicleIdlePitchMax = 2f;
        vehicle.soundVehicleMoveVolumeMax = 1f;
        vehicle.maxLeaveSpeed = 1f;
        vehicle.EnterVehicle();
        var idle = AudioController.GetPlayingAudioObjects("Idle").Single();
        var move = AudioController.GetPlayingAudioObjects("Move").Single();

        // On a level body the stance is 0.5; tilting 10 degrees against maxStanceAtSlopeAngle 20
        // moves it by half of 0.5, to 0.75 or 0.25.
        Assert.Equal(0.5f, vehicle.GetDrivingStance());
        vehicle.transform.rotation = Quaternion.Euler(0, 0, 10);
        Assert.Equal(0.75f, vehicle.GetDrivingStance(), 4);
        vehicle.transform.rotation = Quaternion.Euler(0, 0, -10);
        Assert.Equal(0.25f, vehicle.GetDrivingStance(), 4);

        vehicle.VehicleRigidbody2D.velocity = new Vector2(5f, 0);
        // Speed 5 out of maxSpeed 10 is 0.5, so the pitch is 1 + 0.5 × (2 - 1) = 1.5 and the move
        // volume is 0.5 × 1 = 0.5.
        vehicle.UpdateEngineSound();
        Assert.Equal(1.5f, idle.pitch);
        Assert.Equal(0.5f, move.volume);
        Assert.False(vehicle.CanLeaveVehicle());
        // 0.5 is below maxLeaveSpeed 1, so leaving becomes allowed, whereas it was refused at 5.
        vehicle.VehicleRigidbody2D.velocity = new Vector2(0.5f, 0);
        Assert.True(vehicle.CanLeaveVehicle());
    }
}
