/*
 * Drives a two-dimensional wheeled vehicle from the main character's movement input. Awake leaves
 * the body kinematic, Start joins each wheel to it with a WheelJoint2D, and EnterVehicle and
 * LeaveVehicle switch physics and the engine sound loops on and off. Update reads input into
 * horizontal and vertical, shifts gears, retunes the sound and refreshes grounded. FixedUpdate
 * then turns those shared fields into velocity and torque changes, and LateUpdate mirrors the
 * vehicle to match its direction of travel.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;
using AudioToolKit;
using MoreMountains.Tools;

/// <summary>
/// Suspension and body settings that addWheelJoint2D copies onto each wheel's joint and
/// Rigidbody2D.
/// </summary>
[System.Serializable]
[RequireComponent(typeof(Rigidbody2D))]
public class Wheel_Options
{
    public float dampingRatio = 0.7f;
    public float frequency = 6f;
    public float mass = 0.1f;
    public float gravityScale = 1f;
}

/// <summary>
/// One gear's values; while manualTransmission is on, they replace acceleration and maxSpeed.
/// </summary>
[System.Serializable]
public class Transmission_Options
{
    public float GearAcceleration;
    public float GearMaxSpeed;
}

public class ZENDATRAVehicle : MonoBehaviour
{
    public Transform driverTransform;
    /// <summary>
    /// CanLeaveVehicle allows leaving only while the absolute horizontal speed is below this value.
    /// </summary>
    public float maxLeaveSpeed;
    /// <summary>
    /// Tilt in degrees that by itself moves GetDrivingStance a full half of its range.
    /// </summary>
    public float maxStanceAtSlopeAngle;
    public float speedtoStanceMultiplier;
    /// <summary>
    /// Vertical jitter amplitude at maxSpeed; Update scales it down linearly with speed.
    /// </summary>
    public float maxSpeedRoadNoise;

    public LayerMask whatIsGround;

    public Wheel_Options wheelOptions;

    public List<Light> vehicleLightsFront;

    public string soundVehicleStart;
    public string soundVehicleIdle;
    public float soundVehicleIdleVolumeMin;
    public float soundVehicleIdleVolumeMax;
    public float soundVehicleIdlePitchMin;
    public float soundVehicleIdlePitchMax;
    public string soundVehicleMove;
    public float soundVehicleMoveVolumeMin;
    public float soundVehicleMoveVolumeMax;
    public float soundVehicleMovePitchMin;
    public float soundVehicleMovePitchMax;
    public string soundVehicleEnd;

    public PhysicsMaterial2D groundMat;

    /// <summary>
    /// Every entry needs a CircleCollider2D, or Start empties the array.
    /// </summary>
    public GameObject[] wheels = new GameObject[2];

    /// <summary>
    /// Either +1 or -1 once LateUpdate has run, taken from the sign of localScale.x.
    /// </summary>
    public int vehicleFacing = 1;
    public float maxSpeed = 100f;
    public float lowSpeedHalt = 0.2f;
    public float acceleration = 0.15f;
    public float autoDeceleration = 0.01f;
    /// <summary>
    /// Per-step velocity change while the input opposes the motion, or while speed in the input's
    /// direction is still below acceleration.
    /// </summary>
    public float breakForce = 0.1f;

    public bool reverse = true;
    public float reverseMaxSpeed = 5f;

    public float frontForce = 15f;
    public float backForce = 15f;

    public bool wheelie = true;

    public bool manualTransmission = false;

    public Transmission_Options[] gears = new Transmission_Options[0];

    [SerializeField]
    protected bool isDriven;

    [SerializeField]
    protected Rigidbody2D vehicleRigidbody2D;

    protected bool grounded;

    protected float horizontal;
    protected float vertical;

    protected bool nextGear;
    protected bool backGear;
    protected bool isMobile;

    /// <summary>
    /// Index into gears; ShiftGears keeps it between 0 and gears.Length - 1.
    /// </summary>
    protected int actualGear = 0;

    protected MoreMountains.CorgiEngine.InputManager cachedInputManager;

    protected AudioObject audioObjectVehicleIdle;
    protected AudioObject audioObjectVehicleMove;
    protected float __pitchModifier;
    protected float __volumeModifier;


    public virtual bool IsDriven {
        get { return isDriven; }
        set { isDriven = value; }
    }
    public virtual Rigidbody2D VehicleRigidbody2D
    {
        get { return vehicleRigidbody2D; }
    }

    public virtual MoreMountains.CorgiEngine.Character.FacingDirections GetDriverFacing() {
        // Positive vehicleFacing faces right and anything else faces left.
        return (vehicleFacing > 0) ? MoreMountains.CorgiEngine.Character.FacingDirections.Right : MoreMountains.CorgiEngine.Character.FacingDirections.Left;
    }

    void Awake()
    {
        isMobile = true;
        Debug.Log("Mobile Platform detected");
        if (!GetComponent<Rigidbody2D>())
        {
            gameObject.AddComponent<Rigidbody2D>();
        }
        vehicleRigidbody2D = GetComponent<Rigidbody2D>();
        // The vehicle stays frozen in place until EnterVehicle makes the body dynamic.
        vehicleRigidbody2D.isKinematic = true;
    }

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < wheels.Length; i++)
        {
            if (wheels[i] == null)
            {
                // Replacing the array makes IsGrounded loop over nothing, so grounded stays false
                // and no drive force applies. Joints already added for earlier wheels remain.
                wheels = new GameObject[0];
				Debug.Log ("Wheel not assigned.");
                return;
            }

            if (wheels[i].GetComponent<CircleCollider2D>() == null)
            {
                wheels = new GameObject[0];
                Debug.Log("Circle collider no assigned to the wheel.");
                return;
            }

            wheels[i].GetComponent<CircleCollider2D>().sharedMaterial = groundMat;

            addWheelJoint2D(i);
        }

        // Needs at least one gear; gear 0 overrides the inspector values for acceleration and
        // maxSpeed.
        if (manualTransmission)
        {
            acceleration = gears[0].GearAcceleration;
            maxSpeed = gears[0].GearMaxSpeed;
        }
    }
    
    /// <summary>
    /// The idle and move handles are kept so UpdateEngineSound can retune them and LeaveVehicle can
    /// fade them out.
    /// </summary>
    public virtual void EnterVehicle() {
        vehicleRigidbody2D.isKinematic = false;
        vehicleRigidbody2D.constraints = RigidbodyConstraints2D.None;
        AudioController.Play(soundVehicleStart, this.transform);
        audioObjectVehicleIdle = AudioController.Play(soundVehicleIdle, this.transform);
        audioObjectVehicleMove = AudioController.Play(soundVehicleMove, this.transform);
        IsDriven = true;
    }

    public virtual void LeaveVehicle() {
        if (vehicleRigidbody2D != null)
        {
            vehicleRigidbody2D.velocity = Vector2.zero;
            vehicleRigidbody2D.angularVelocity = 0f;
            vehicleRigidbody2D.constraints = RigidbodyConstraints2D.FreezeAll;
            vehicleRigidbody2D.isKinematic = true;
        }
        if (audioObjectVehicleIdle != null) audioObjectVehicleIdle.FadeOut(0.5f);
        if (audioObjectVehicleMove != null) audioObjectVehicleMove.FadeOut(0.5f);
        AudioController.Play(soundVehicleEnd, this.transform);
        IsDriven = false; 
    }

    public virtual bool CanLeaveVehicle() {
        return Mathf.Abs(VehicleRigidbody2D.velocity.x) < maxLeaveSpeed; 
    }

    /// <summary>
    /// Blends speed and slope into a 0..1 stance where 0.5 is neutral. Example: maxSpeed 100 and x
    /// speed 50 give v = 0.5. With facing 1, horizontal 1 and multiplier 1, the speed term is 0.5.
    /// A z of 350 becomes -10, and at maxStanceAtSlopeAngle 20 the slope term is -0.5. The sum is
    /// 0, and InverseLerp(-1, 1, 0) gives 0.5.
    /// </summary>
    public virtual float GetDrivingStance() {
        float v = Mathf.Abs(vehicleRigidbody2D.velocity.x) / maxSpeed;
        float z = this.transform.rotation.eulerAngles.z;
        
        if (z > 180) {
            z -= 360f;
        }
        
        float slopeDrivingStance = z / maxStanceAtSlopeAngle * vehicleFacing;
        return Mathf.InverseLerp(-1.0f, 1.0f, ((vehicleFacing * horizontal * v) * speedtoStanceMultiplier) + slopeDrivingStance);
    }

    // Update is called once per frame
    void Update()
    {
        // Input counts only while a MainCharacter exists and is driving; otherwise both axes are
        // zero, so FixedUpdate only coasts.
        if (ZENDATRAUtils.ExistsInScene<MainCharacter>()) {
            if (!cachedInputManager)
            {
                cachedInputManager = Singleton<MainCharacter>.Instance.PlayerInputManager;
            }
            if (Singleton<MainCharacter>.Instance.isDriving)
            {
                horizontal = Singleton<MainCharacter>.Instance.PlayerInputManager.PrimaryMovement.x;
                // vertical is half of horizontal with the same sign; 0.8 gives 0.4. In the air it
                // flips to -0.4, so pushing forward tips the nose the other way.
                vertical = (Mathf.Abs(Singleton<MainCharacter>.Instance.PlayerInputManager.PrimaryMovement.x) * .5f) * Mathf.Sign(Singleton<MainCharacter>.Instance.PlayerInputManager.PrimaryMovement.x);

                if (!grounded)
                    vertical *= -1f;


                // At full speed the offset falls within plus or minus half of maxSpeedRoadNoise;
                // at rest it is zero.
                this.transform.Translate(0f, UnityEngine.Random.Range(-.5f, .5f) * (Mathf.Abs(vehicleRigidbody2D.velocity.x) / maxSpeed) * maxSpeedRoadNoise, 0f);
            }
            else {
                horizontal = vertical = 0f;
            }
        } else {
            horizontal = vertical = 0f;
        }


        // nextGear and backGear are not cleared here, so while one stays true, one gear changes
        // per frame until the last or first gear.
        if (manualTransmission)
            ShiftGears();


        UpdateEngineSound();

        // grounded is refreshed after the input is read, and the next FixedUpdate uses it.
        IsGrounded();
    }

    protected virtual void FixedUpdate() {
        AccelerateVehicle();
        RotateVehicle();
    }
    
    /// <summary>
    /// Flips only after Update has cached an input manager. Below 0.25 units per second, the last
    /// facing is kept.
    /// </summary>
    protected virtual void LateUpdate() {
        if (cachedInputManager) {
            if (Mathf.Abs(vehicleRigidbody2D.velocity.x) > 0.25f)
            {
                Vector3 vehicleScale = transform.localScale;
                vehicleScale.x = Mathf.Sign(vehicleRigidbody2D.velocity.x);
                transform.localScale = vehicleScale;
                vehicleFacing = Mathf.RoundToInt(vehicleScale.x);
            }
        }
    }

    /// <summary>
    /// The joint sits on the vehicle and connects to the wheel's Rigidbody2D, which is added if
    /// missing. A suspension angle of 90 degrees makes the spring travel vertical, and the anchor
    /// is the wheel's local position.
    /// </summary>
    public virtual void addWheelJoint2D(int wheelPosition)
    {
        WheelJoint2D wheelJoint = gameObject.AddComponent<WheelJoint2D>();
        if (!wheels[wheelPosition].GetComponent<Rigidbody2D>())
        {
            wheels[wheelPosition].AddComponent<Rigidbody2D>();
        }

        wheelJoint.connectedBody = wheels[wheelPosition].GetComponent<Rigidbody2D>();

        JointSuspension2D suspension = new JointSuspension2D();
        suspension.angle = 90f;
        suspension.dampingRatio = wheelOptions.dampingRatio;
        suspension.frequency = wheelOptions.frequency;
        wheelJoint.suspension = suspension;
        wheelJoint.anchor = wheels[wheelPosition].transform.localPosition;

        wheels[wheelPosition].GetComponent<Rigidbody2D>().mass = wheelOptions.mass;
        wheels[wheelPosition].GetComponent<Rigidbody2D>().gravityScale = wheelOptions.gravityScale;
    }

    /// <summary>
    /// v is not clamped, but Mathf.Lerp clamps it to 0..1, so speeds above maxSpeed hold the max
    /// pitch and volume. Example: speed 25 with maxSpeed 100 sets pitch a quarter of the way from
    /// min to max.
    /// </summary>
    public void UpdateEngineSound()
    {
        float v = Mathf.Abs(vehicleRigidbody2D.velocity.x) / maxSpeed;
        if (audioObjectVehicleIdle) {
            audioObjectVehicleIdle.pitch = Mathf.Lerp(soundVehicleIdlePitchMin, soundVehicleIdlePitchMax, v);
            audioObjectVehicleIdle.volume = Mathf.Lerp(soundVehicleIdleVolumeMin, soundVehicleIdleVolumeMax, v);
        }
        if (audioObjectVehicleMove) {
            audioObjectVehicleMove.pitch = Mathf.Lerp(soundVehicleMovePitchMin, soundVehicleMovePitchMax, v);
            audioObjectVehicleMove.volume = Mathf.Lerp(soundVehicleMoveVolumeMin, soundVehicleMoveVolumeMax, v);
        }
    }

    /// <summary>
    /// Any wheel touching whatWhatIsGround sets grounded and stops the loop. The check radius is
    /// the collider radius times the wheel's x scale.
    /// </summary>
    public void IsGrounded()
    {
        for (int i = 0; i < wheels.Length; i++)
        {
            if (Physics2D.OverlapCircle(wheels[i].transform.position, wheels[i].GetComponent<CircleCollider2D>().radius * wheels[i].transform.localScale.x, whatIsGround))
            {
                grounded = true;
                return;
            }
            else
            {
                grounded = false;
            }
        }
    }

    /// <summary>
    /// Changes nothing while airborne. Example with acceleration 0.15 and breakForce 0.1: at -2
    /// with right input the speed becomes -1.9. At 0.2 it becomes 0.35, and the result is capped at
    /// maxSpeed.
    /// </summary>
    public void AccelerateVehicle()
    {
        if (horizontal > 0 && grounded)
        {
            if (vehicleRigidbody2D.velocity.x < acceleration)
            {
                vehicleRigidbody2D.velocity = new Vector2(vehicleRigidbody2D.velocity.x + breakForce, vehicleRigidbody2D.velocity.y);
            }
            else
            {
                vehicleRigidbody2D.velocity = new Vector2(vehicleRigidbody2D.velocity.x + acceleration, vehicleRigidbody2D.velocity.y);
                if (vehicleRigidbody2D.velocity.x >= maxSpeed)
                {
                    vehicleRigidbody2D.velocity = new Vector2(maxSpeed, vehicleRigidbody2D.velocity.y);
                }
            }
        }
        else if (horizontal < 0 && grounded)
        {
            // This mirrors the forward branch for negative input. A positive velocity is first
            // reduced by breakForce before the reverse acceleration applies, if reverse is on, up
            // to reverseMaxSpeed.
            if (vehicleRigidbody2D.velocity.x > acceleration)
            {
                vehicleRigidbody2D.velocity = new Vector2(vehicleRigidbody2D.velocity.x - breakForce, vehicleRigidbody2D.velocity.y);
            }
            else if (reverse)
            {
                vehicleRigidbody2D.velocity = new Vector2(vehicleRigidbody2D.velocity.x - acceleration, vehicleRigidbody2D.velocity.y);
                if (vehicleRigidbody2D.velocity.x <= -reverseMaxSpeed)
                {
                    vehicleRigidbody2D.velocity = new Vector2(-reverseMaxSpeed, vehicleRigidbody2D.velocity.y);
                }
            }
        }
        else if (Mathf.Abs(vehicleRigidbody2D.velocity.x) > lowSpeedHalt && grounded)
        {
            // Coasting reduces the speed by autoDeceleration toward zero and snaps it to zero
            // below lowSpeedHalt. Example: 0.205 with 0.01 and 0.2 gives 0.195, which becomes 0.
            vehicleRigidbody2D.velocity = new Vector2(vehicleRigidbody2D.velocity.x - (autoDeceleration * Mathf.Sign(vehicleRigidbody2D.velocity.x)), vehicleRigidbody2D.velocity.y);
            if (Mathf.Abs(vehicleRigidbody2D.velocity.x) < lowSpeedHalt)
            {
                vehicleRigidbody2D.velocity = new Vector2(0.0f, vehicleRigidbody2D.velocity.y);
            }
        }
    }

    /// <summary>
    /// Each step copies the new gear's acceleration and maxSpeed over the current values.
    /// </summary>
    public void ShiftGears()
    {
        if (nextGear)
        {
            if (actualGear < (gears.Length - 1))
            {
                actualGear++;
                acceleration = gears[actualGear].GearAcceleration;
                maxSpeed = gears[actualGear].GearMaxSpeed;
            }
        }
        else if (backGear)
        {
            if (actualGear > 0)
            {
                actualGear--;
                acceleration = gears[actualGear].GearAcceleration;
                maxSpeed = gears[actualGear].GearMaxSpeed;
            }
        }
    }

    /// <summary>
    /// Torque applies only above twice the acceleration in speed, and only when airborne or wheelie
    /// is on. It stops adding once angular velocity passes ten times the force in that direction.
    /// </summary>
    public void RotateVehicle()
    {
        if (vertical > 0)
        {
            if (Mathf.Abs(vehicleRigidbody2D.velocity.x) > acceleration * 2)
            {
                if (!grounded || wheelie)
                {
                    if (vehicleRigidbody2D.angularVelocity > (-frontForce * 10))
                    {
                        vehicleRigidbody2D.AddTorque(-frontForce);
                    }
                }

            }
        }
        else if (vertical < 0 && Mathf.Abs(vehicleRigidbody2D.velocity.x) > (acceleration * 2))
        {
            if (!grounded || wheelie)
            {
                if (vehicleRigidbody2D.angularVelocity < (backForce * 10))
                {
                    vehicleRigidbody2D.AddTorque(backForce);
                }
            }
        }
    }

    /// <summary>
    /// Update overwrites this on its next frame whenever a MainCharacter is in the scene.
    /// </summary>
    public void setHorizontalAxis(int horizontal)
    {
        this.horizontal = horizontal;
    }

    public void setVerticalAxis(int vertical)
    {
        this.vertical = vertical;
    }

    public void setNextGear(bool nextGear)
    {
        this.nextGear = nextGear;
    }

    public void setBackGear(bool backGear)
    {
        this.backGear = backGear;
    }

    public int getActualGear()
    {
        return this.actualGear;
    }

}
