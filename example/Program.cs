// The host's part: what the engine and its editor would do to start the scripts, and no more.
using System;
using Bratavo.Solvebex.Definitto;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the defines steps and then a scene of 120 frames, writing what each step leaves behind to
/// the console.
/// </summary>
static class Program
{
    static void Main()
    {
        // The defines run prints its lines before any scene object is built, and the two runs
        // touch none of the same objects.
        RunDefines();
        RunScene();
    }

    /// <summary>The main defines list of the project, edited as the editor would.</summary>
    static void RunDefines()
    {
        // Every later edit and print goes through this one variable, so each printed line follows
        // all the edits made before it.
        var defines = Defines.Main;
        Console.WriteLine($"Active build type: {defines.ActiveBuildTypeId} ({defines.ActiveBuildCategoryId}), " +
                          $"platform: {defines.ActivePlatformId} ({defines.ActivePlatformCategoryId})");
        PrintDefines("Loaded", defines);

        defines.SetDefineActive("SHOW_FPS");
        PrintDefines("Enabled SHOW_FPS", defines);

        // The category goes to Release and then back to Development, with a print after each, so
        // the lines can be set against the one before.
        defines.ActiveBuildCategoryId = BuildCategoryId.Release;
        PrintDefines("Build category Release", defines);

        defines.ActiveBuildCategoryId = BuildCategoryId.Development;
        PrintDefines("Build category Development", defines);

        // The platform changes last, while the category is still Development.
        defines.ActivePlatformId = PlatformId.Android;
        PrintDefines("Platform Android", defines);
    }

    /// <summary>
    /// The step name is padded on the right to 28 characters: "Loaded" is followed by 22 spaces, so
    /// the build type and platform line up under each other.
    /// </summary>
    static void PrintDefines(string step, Defines defines) =>
        Console.WriteLine($"{step,-28} {defines.ActiveBuildTypeId}/{defines.ActivePlatformId}: " +
                          $"[{string.Join(", ", defines.ActiveDefineStrings)}]");

    /// <summary>
    /// A scene as the engine would load it. Objects whose scripts read their settings in
    /// Awake are built inactive, set up as the inspector would, then activated.
    /// </summary>
    static void RunScene()
    {
        Console.WriteLine();
        // The stub's Camera.main picks an enabled camera tagged MainCamera, and ScreenToWorldPoint
        // maps the screen centre to this camera's x and y, both 0 here.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);

        var player = new GameObject("Player");
        player.AddComponent<Character>().CharacterType = Character.CharacterTypes.Player;
        player.AddComponent<CorgiController>();
        var input = player.AddComponent<InputManager>();
        var mainCharacter = player.AddComponent<MainCharacter>();
        // A public field, so it is set by hand as the inspector would; the host later sets
        // PrimaryMovement on this same InputManager.
        mainCharacter.PlayerInputManager = input;

        // whatIsGround below becomes 1 << 8 = 256, the mask bit of this layer.
        const int groundLayer = 8;
        var ground = new GameObject("Ground") { layer = groundLayer };
        // A circle of radius 1000 centred at y -1000 has its top at y 0, under the origin.
        ground.AddComponent<CircleCollider2D>().radius = 1000f;
        ground.transform.position = new Vector3(0, -1000, 0);

        var vehicleObject = new GameObject("Vehicle");
        // With no rotation or scale, the wheels' bottoms sit at 0.9 - 0.5 - 0.5 = -0.1, just below
        // the ground's top at y 0.
        vehicleObject.transform.position = new Vector3(0, 0.9f, 0);
        var vehicle = vehicleObject.AddComponent<ZENDATRAVehicle>();
        vehicle.whatIsGround = 1 << groundLayer;
        vehicle.maxSpeed = 10f;
        vehicle.soundVehicleStart = "VehicleStart";
        vehicle.soundVehicleIdle = "VehicleIdle";
        vehicle.soundVehicleMove = "VehicleMove";
        vehicle.soundVehicleEnd = "VehicleEnd";
        // Slot 0 gets the back wheel at local x -1 and slot 1 the front wheel at x +1, so wheels
        // needs room for two.
        for (int i = 0; i < 2; i++)
        {
            var wheel = new GameObject(i == 0 ? "Back Wheel" : "Front Wheel");
            wheel.transform.parent = vehicleObject.transform;
            wheel.transform.localPosition = new Vector3(i == 0 ? -1f : 1f, -0.5f, 0);
            wheel.AddComponent<CircleCollider2D>().radius = 0.5f;
            vehicle.wheels[i] = wheel;
        }

        var crowdMember = new GameObject("Crowd Member");
        // While the object is inactive the stub's AddComponent wakes nothing, so SetActive(true)
        // sends Awake only after every field is set.
        crowdMember.SetActive(false);
        crowdMember.AddComponent<MeshRenderer>();
        crowdMember.AddComponent<Animator>();
        crowdMember.AddComponent<CharacterHorizontalMovementAnimSpeedScaled>().MovementSpeed = 2f;
        var crowd = crowdMember.AddComponent<CrowdRandomizer>();
        crowd.speedMultiplierMin = 0.5f;
        crowd.speedMultiplierMax = 1.5f;
        crowd.speedChangeDelayMin = 0.5f;
        crowd.speedChangeDelayMax = 1f;
        crowd.speedSmoothing = 2f;
        crowd.scaleMultiplierMin = new Vector3(0.8f, 0.8f, 1f);
        crowd.scaleMultiplierMax = new Vector3(1.2f, 1.2f, 1f);
        crowd.shaderColorPropertyName = "_Color";
        crowdMember.SetActive(true);

        var walkerObject = new GameObject("Walker");
        walkerObject.SetActive(false);
        var aspect = new GameObject("Aspect");
        aspect.transform.parent = walkerObject.transform;
        walkerObject.AddComponent<PathWalker>().aspect = aspect;
        walkerObject.SetActive(true);

        var lamp = new GameObject("Lamp");
        lamp.AddComponent<Light>();
        // The lamp is active, so its behaviours are woken as they are added, before width is set;
        // the touch manager likewise wakes before debugLabel is set.
        lamp.AddComponent<PingPongLight>().width = 4;

        var label = new GameObject("Label").AddComponent<Text>();
        new GameObject("Touch Manager").AddComponent<TouchManager>().debugLabel = label;
        var lampSwitch = new GameObject("Lamp Switch");
        lampSwitch.transform.position = new Vector3(2, 1, 0);
        lampSwitch.AddComponent<CircleCollider2D>();

        // Play mode starts only once every object is built; driving, the input and EnterVehicle
        // are set after it.
        Host.EnterPlayMode();
        mainCharacter.isDriving = true;
        input.PrimaryMovement = new Vector2(1, 0);
        vehicle.EnterVehicle();

        // The lamp switch is at world (2, 1): 2 and 1 units right of and above the screen centre.
        float pixelsPerUnit = Screen.height / (2f * camera.GetComponent<Camera>().orthographicSize);
        // With the stub's 1920 × 1080 screen and orthographic size 5, pixelsPerUnit is 1080 / 10 =
        // 108, so the touch is at (960 + 216, 540 + 108) = (1176, 648), which ScreenToWorldPoint
        // maps back to (2, 1).
        var touch = new Touch { phase = TouchPhase.Began, position = new Vector2(Screen.width / 2f + 2 * pixelsPerUnit, Screen.height / 2f + pixelsPerUnit) };

        // 120 frames of 1/60 s each make two seconds of game time.
        const float frameTime = 1f / 60f;
        for (int frame = 1; frame <= 120; frame++)
        {
            // The touch is given on frame 30 only, as a single Began phase.
            if (frame == 30) Host.Frame(frameTime, touch);
            else Host.Frame(frameTime);
            // Prints frames 1, 30, 60, 90 and 120: five lines.
            if (frame == 1 || frame % 30 == 0)
                Console.WriteLine($"Frame {frame,3} t={Time.time:F2}s  vehicle speed x={vehicle.VehicleRigidbody2D.velocity.x:F2} " +
                                  $"position x={vehicle.transform.position.x:F2}  label='{label.text}'  light x={lamp.transform.position.x:F2}  " +
                                  $"crowd scale={crowdMember.transform.localScale} speed={crowdMember.GetComponent<CharacterHorizontalMovementAnimSpeedScaled>().MovementSpeed:F2}");
        }
        Host.ExitPlayMode();
    }
}
