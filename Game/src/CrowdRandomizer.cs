/*
 * Gives each crowd member its own scale, walking speed and tint, and keeps its walk animation in
 * step with them. Awake caches the base scale, base speed and child components. Start waits one
 * frame and then applies all three randomizations. After that, speed keeps re-rolling on a timer.
 * Each Update eases the actual speed toward the latest target and scales the animation rate by
 * both the speed ratio and the horizontal size.
 */
using System.Collections;
using MoreMountains.CorgiEngine;
using UnityEngine;

public class CrowdRandomizer : MonoBehaviour
{
	public Color32 colorMin = Color.white,
	               colorMax = Color.white;

	protected Color cachedColor = Color.white;
	protected Color32 cachedColor32 = Color.white;

	#region Fields

	/// <summary>
	/// When set, Awake calls RandomizeFacing, whose body here is empty, so only an override has any
	/// effect.
	/// </summary>
	[Header("Facing")] public bool randomizeInitialFacingDirection;

	[Header("Speed")]
	public float speedMultiplierMin;
	public float speedMultiplierMax;
	public float speedChangeDelayMin;
	public float speedChangeDelayMax;
	public float speedSmoothing;

	[Header("Scale")]
	[Space(8)]
	public Vector3 scaleMultiplierMin;
	public Vector3 scaleMultiplierMax;

	[Header("Color")]
	[Space(8)]
	public string              shaderColorPropertyName;
	[Range(0, 180)] public int colorRandomHueRange;

	protected Vector3 cachedLocalScale;
	protected float   cachedBaseSpeed;

	protected MeshRenderer        cachedMeshRenderer;
	protected MaterialPropertyBlock cachedBaseMaterialPropertyBlock;

	protected Character                 cachedCharacter;
	protected CorgiController           cachedController;
	protected CharacterHorizontalMovementAnimSpeedScaled cachedHorMov;
	protected AIWalkRandomInitialDir    cachedAIWalk;
	
	protected int   cachedShaderPropertyID;
	protected float targetSpeed;

	protected MaterialPropertyBlock cachedMaterialPropertyBlock;

	protected float __h, __s, __v;

	#endregion

	/// <summary>
	/// Requires child CharacterHorizontalMovementAnimSpeedScaled and MeshRenderer components;
	/// without them, the following lines throw. Base speed is read here, before any randomization
	/// changes it.
	/// </summary>
	protected virtual void Awake()
	{
		cachedLocalScale = transform.localScale;

		cachedHorMov   = GetComponentInChildren<CharacterHorizontalMovementAnimSpeedScaled>();
		cachedBaseSpeed = cachedHorMov.MovementSpeed;

		cachedMeshRenderer = GetComponentInChildren<MeshRenderer>();

		cachedBaseMaterialPropertyBlock = new MaterialPropertyBlock();
		cachedMeshRenderer.GetPropertyBlock(cachedBaseMaterialPropertyBlock);

		cachedMaterialPropertyBlock = new MaterialPropertyBlock();
		cachedShaderPropertyID      = Shader.PropertyToID(shaderColorPropertyName);

		cachedController = GetComponentInChildren<CorgiController>();
		cachedCharacter  = GetComponentInChildren<Character>();
		cachedAIWalk     = GetComponentInChildren<AIWalkRandomInitialDir>();

		if (randomizeInitialFacingDirection)
			RandomizeFacing();
	}

	/// <summary>
	/// yield return null resumes on the next frame, so the first randomization comes after every
	/// Awake and first-frame Start.
	/// </summary>
	protected virtual IEnumerator Start()
	{
		yield return null;
		RandomizeCrowd();
	}

	public virtual void RandomizeCrowd()
	{
		RandomizeScale();
		RandomizeSpeed();
		RandomizeColor();
	}

	public virtual void RandomizeFacing() {}

	public virtual void RandomizeScale()
	{
		// Multipliers scale the scale cached in Awake, so repeated calls replace the size rather
		// than compounding it. For example, a base of (2,2,1) and an x multiplier of 1.1 gives an
		// x of 2.2.
		lastLocalScaleMultiplier = new Vector3(
												Random.Range(scaleMultiplierMin.x, scaleMultiplierMax.x),
												Random.Range(scaleMultiplierMin.y, scaleMultiplierMax.y),
												Random.Range(scaleMultiplierMin.z, scaleMultiplierMax.z)
								       );
		transform.localScale = Vector3.Scale(cachedLocalScale, lastLocalScaleMultiplier);
	}

	public virtual void RandomizeSpeed()
	{
		// Example: a base speed of 4 with multipliers from 0.8 to 1.2 gives a new speed between
		// 3.2 and 4.8.
		targetSpeed = cachedHorMov.MovementSpeed = cachedBaseSpeed * Random.Range(speedMultiplierMin, speedMultiplierMax);

		// This reschedules itself, so the speed keeps changing after each random delay until
		// OnDestroy cancels it. A pending change is dropped first, so a second call keeps one chain.
		CancelInvoke("RandomizeSpeed");
		Invoke("RandomizeSpeed", Random.Range(speedChangeDelayMin, speedChangeDelayMax));
	}

	/// <summary>
	/// Starts at one, so the division in Update is valid before RandomizeScale first runs.
	/// </summary>
	protected Vector3 lastLocalScaleMultiplier = Vector3.one;

	public virtual void RandomizeColor()
	{
		// A single random t is used for all channels, so every tint lies on the straight line
		// between colorMin and colorMax.
		cachedColor32 = Color32.Lerp(colorMin, colorMax, Random.value);
		cachedMaterialPropertyBlock.SetColor(cachedShaderPropertyID, cachedColor32);
		// Replaces the renderer's whole property block with one holding only this color.
		cachedMeshRenderer.SetPropertyBlock(cachedMaterialPropertyBlock);
	}

	#region MonoBehaviour

	public virtual void Update()
	{
		cachedHorMov.MovementSpeed = Mathf.Lerp(cachedHorMov.MovementSpeed, targetSpeed, Time.deltaTime * speedSmoothing);
		// The speed ratio is divided by the x scale. For example, speed 4.8 over a base of 4 is
		// 1.2, and with an x scale of 1.2 the animation plays at 1.0, so larger walkers step more
		// slowly.
		cachedHorMov.animSpeedMultiplier = cachedHorMov.MovementSpeed / cachedBaseSpeed / lastLocalScaleMultiplier.x;
	}

	private void OnDestroy() => CancelInvoke("RandomizeSpeed");

	#endregion
}
