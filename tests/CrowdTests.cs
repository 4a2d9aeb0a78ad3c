/*
 * Drives the crowd, walker, light and touch components frame by frame and checks the scales,
 * speeds, colours, recycle directions, facing, positions and label text they produce. Time
 * advances through the fixture's Frames, or through Host.Frame where a frame must carry touches.
 */
using MoreMountains.CorgiEngine;
using UnityEngine;
using Xunit;

public class CrowdTests : SceneFixture
{
    /// <summary>
    /// Base speed 2 times multipliers 0.5 to 1.5 gives speeds of 1 to 3; the delay is fixed at 0.5
    /// s; x and y scale by 0.5 to 2 and z by 1; colours run from black to (200, 100, 50).
    /// </summary>
    static CrowdRandomizer BuildCrowdMember(GameObject go)
    {
        go.SetActive(false);
        go.AddComponent<MeshRenderer>();
        go.AddComponent<Animator>();
        go.AddComponent<CharacterHorizontalMovementAnimSpeedScaled>().MovementSpeed = 2f;
        var crowd = go.AddComponent<CrowdRandomizer>();
        crowd.speedMultiplierMin = 0.5f;
        crowd.speedMultiplierMax = 1.5f;
        crowd.speedChangeDelayMin = crowd.speedChangeDelayMax = 0.5f;
        crowd.speedSmoothing = 1f;
        crowd.scaleMultiplierMin = new Vector3(0.5f, 0.5f, 1f);
        crowd.scaleMultiplierMax = new Vector3(2f, 2f, 1f);
        crowd.colorMin = new Color32(0, 0, 0, 255);
        crowd.colorMax = new Color32(200, 100, 50, 255);
        crowd.shaderColorPropertyName = "_Tint";
        go.SetActive(true);
        return crowd;
    }

    [Fact]
    public void CrowdMembersGetARandomScaleSpeedAndColourThatTheAnimationFollows()
    {
        var go = new GameObject("Crowd Member");
        go.transform.localScale = new Vector3(2, 2, 2);
        BuildCrowdMember(go);
        var movement = go.GetComponent<CharacterHorizontalMovementAnimSpeedScaled>();

        // The scale is expected to stay (2, 2, 2) through the first frame; after the second, x and
        // y lie in 2 × 0.5 to 2 × 2 = 1 to 4 and z stays 2.
        Frames(1);
        Assert.Equal(new Vector3(2, 2, 2), go.transform.localScale);
        Assert.InRange(movement.animSpeedMultiplier, 0f, 1f);
        Frames(1);

        var scale = go.transform.localScale;
        Assert.InRange(scale.x, 1f, 4f);
        Assert.InRange(scale.y, 1f, 4f);
        Assert.Equal(2f, scale.z);
        Assert.InRange(movement.MovementSpeed, 1f, 3f);
        Frames(2);
        // Animator speed should be the speed multiplier over the scale multiplier: MovementSpeed 3
        // (multiplier 1.5) with scale.x 4 (multiplier 2) gives 1.5 / 2 = 0.75, checked to 4
        // decimal places.
        Assert.Equal(movement.MovementSpeed / 2f / (scale.x / 2f), go.GetComponent<Animator>().speed, 4);

        var block = new MaterialPropertyBlock();
        go.GetComponent<MeshRenderer>().GetPropertyBlock(block);
        Color32 colour = block.GetColor(Shader.PropertyToID("_Tint"));
        Assert.InRange(colour.r, (byte)0, (byte)200);
        // One factor t shared by all channels gives r = 200t, g = 100t, b = 50t, so g = r / 2 and
        // b = r / 4; t = 0.5 gives (100, 50, 25), and ±1 covers rounding and integer division.
        Assert.InRange(colour.g - colour.r / 2, -1, 1);
        Assert.InRange(colour.b - colour.r / 4, -1, 1);

        var crowd = go.GetComponent<CrowdRandomizer>();
        crowd.scaleMultiplierMin = crowd.scaleMultiplierMax = new Vector3(1.5f, 1.5f, 1f);
        crowd.RandomizeCrowd();
        // Scaling starts again from the original (2, 2, 2), not the randomized scale: 1.5 gives
        // (3, 3, 2).
        Assert.Equal(new Vector3(3, 3, 2), go.transform.localScale);
    }

    [Fact]
    public void SpeedChangesAgainAfterEachDelay()
    {
        var go = new GameObject("Crowd Member");
        BuildCrowdMember(go);
        var movement = go.GetComponent<CharacterHorizontalMovementAnimSpeedScaled>();
        Frames(2);
        var first = movement.MovementSpeed;

        Frames(25);
        var second = movement.MovementSpeed;
        Assert.NotEqual(first, second);
        Frames(25);
        Assert.NotEqual(second, movement.MovementSpeed);

        // Randomizing again restarts the delay rather than adding a second chain of changes.
        Frames(10);
        go.GetComponent<CrowdRandomizer>().RandomizeCrowd();
        int changes = 0;
        // Ten frames into a delay, an old chain left running would change the speed about 15
        // frames in and the restarted one about 25 in; 35 frames hold one restarted change but not
        // the next at about 50.
        for (int i = 0; i < 35; i++)
        {
            var before = movement.MovementSpeed;
            Frames(1);
            if (movement.MovementSpeed != before) changes++;
        }
        Assert.Equal(1, changes);
    }

    class RecordingCrowdElement : PoolableCrowdElement
    {
        public int recycledTo;

        public override void Recycle(int preferredDir) => recycledTo = preferredDir;
    }

    [Fact]
    public void CrowdElementsRecycleToTheOppositeSideOnceOutOfView()
    {
        var element = new GameObject("Crowd Element").AddComponent<RecordingCrowdElement>();
        element.transform.position = new Vector3(-30, 0, 0);
        Frames(3);
        Assert.Equal(0, element.recycledTo);

        var camera = new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        camera.orthographicSize = 5f;
        camera.aspect = 2f;
        var player = new GameObject("Player").AddComponent<MainCharacter>();
        player.transform.position = new Vector3(3, 0, 0);
        // Orthographic size 5 and aspect 2 give a half-width of 10; the checks fit a view from x =
        // -7 to 13 around the player at 3, so -30 is off the left and goes to the right (1).
        Frames(2);
        Assert.Equal(1, element.recycledTo);

        element.recycledTo = 0;
        element.transform.position = new Vector3(12.5f, 0, 0);
        Frames(1);
        Assert.Equal(0, element.recycledTo);
        // 12.5 is inside the right edge at 13; 13.5 is past it and goes to the left (-1).
        element.transform.position = new Vector3(13.5f, 0, 0);
        Frames(1);
        Assert.Equal(-1, element.recycledTo);
    }
}

public class WalkerLightAndTouchTests : SceneFixture
{
    [Fact]
    public void WalkersFaceAndFlipByMirroringTheirAspect()
    {
        var go = new GameObject("Walker");
        go.SetActive(false);
        var aspect = new GameObject("Aspect");
        aspect.transform.parent = go.transform;
        aspect.transform.localScale = new Vector3(2, 3, 1);
        var walker = go.AddComponent<PathWalker>();
        walker.aspect = aspect;
        go.SetActive(true);

        // Facing left mirrors the aspect's x scale to -2; facing left again, by Face or by
        // Direction, leaves it mirrored once.
        walker.Face(WalkerBase.FacingDirections.Left);
        Assert.Equal(WalkerBase.FacingDirections.Left, walker.Direction);
        Assert.Equal(new Vector3(-2, 3, 1), aspect.transform.localScale);
        walker.Face(WalkerBase.FacingDirections.Left);
        walker.Direction = WalkerBase.FacingDirections.Left;
        Assert.Equal(new Vector3(-2, 3, 1), aspect.transform.localScale);

        walker.Direction = WalkerBase.FacingDirections.Right;
        Assert.Equal(new Vector3(2, 3, 1), aspect.transform.localScale);
        walker.Flip();
        walker.Flip();
        Assert.Equal(WalkerBase.FacingDirections.Right, walker.facingDirection);
        Assert.Equal(new Vector3(2, 3, 1), aspect.transform.localScale);
    }

    [Fact]
    public void PingPongLightSweepsAcrossItsWidthAroundItsCentre()
    {
        var light = new GameObject("Light").AddComponent<PingPongLight>();
        light.xCenter = 3f;
        light.width = 4;
        light.transform.position = new Vector3(0, 7, 1);
        float min = float.MaxValue, max = float.MinValue;

        for (int i = 0; i < 200; i++)
        {
            Frames(1);
            min = System.Math.Min(min, light.transform.position.x);
            max = System.Math.Max(max, light.transform.position.x);
        }

        // xCenter 3 ± width 4 / 2 gives a sweep from 1 to 5, checked to one decimal place, with y
        // held at 7.
        Assert.Equal(1f, min, 1);
        Assert.Equal(5f, max, 1);
        Assert.Equal(7f, light.transform.position.y);
    }

    [Fact]
    public void ATouchThatBeginsOverACollidersNamesItInTheLabel()
    {
        Screen.width = 800;
        Screen.height = 400;
        var camera = new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        camera.orthographicSize = 2f;
        camera.transform.position = new Vector3(10, 0, -10);
        var label = new GameObject("Label").AddComponent<UnityEngine.UI.Text>();
        new GameObject("Touch").AddComponent<TouchManager>().debugLabel = label;
        var button = new GameObject("Button");
        button.transform.position = new Vector3(11, 1, 0);
        button.AddComponent<CircleCollider2D>().radius = 0.2f;

        // The 800 × 400 screen at orthographic size 2 shows 8 × 4 world units centred on (10, 0),
        // so pixel (500, 300) maps to (11, 1), the button's centre, yet a Moved touch does not set
        // the label.
        Host.Frame(0.02f, new Touch { phase = TouchPhase.Moved, position = new Vector2(500, 300) });
        Assert.Null(label.text);
        // (100, 300) maps to (7, 1) and misses; the label comes from the second touch.
        Host.Frame(0.02f, new Touch { phase = TouchPhase.Began, position = new Vector2(100, 300) },
            new Touch { phase = TouchPhase.Began, position = new Vector2(500, 300) });
        Assert.Equal("Button", label.text);
        // (400, 200) maps to (10, 0), about 1.41 from the button and outside its 0.2 radius, so
        // the label is kept.
        Host.Frame(0.02f, new Touch { phase = TouchPhase.Began, position = new Vector2(400, 200) });
        Assert.Equal("Button", label.text);
    }
}
