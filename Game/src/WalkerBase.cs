/*
 * Base for walkers that face right or left. Update calls HandleMovement and then HandleAnimator
 * with the frame's delta time, both empty here for subclasses to fill. Flip toggles
 * facingDirection, negates direction and multiplies the aspect's scale by flipScale. Face and the
 * Direction setter flip only when the requested side differs.
 */
using UnityEngine;

public class WalkerBase : MonoBehaviour
{
	public enum FacingDirections
	{
		Right,
		Left
	};
	
	#region Fields

	[Header("Setup")] public Animator   animator;
	public                  GameObject aspect;

	[Header("Walker Properties")] public FacingDirections initialFacingDirection;
	public float baseWalkingSpeed;
	[SerializeField, HideInInspector] public float walkingSpeed;
	[SerializeField] protected           int   direction;

	public FacingDirections Direction
	{
		get { return facingDirection; }
		set
		{
			if (value != facingDirection)
				Flip();
		}
	}

	[SerializeField, HideInInspector]
	public FacingDirections facingDirection;
	
	protected Vector3 initialAspectLocalScale;
	public Vector3    flipScale = new Vector3(-1, 1, 1);

	#endregion

	#region MonoBehaviour

	protected virtual void Awake()
	{
		initialAspectLocalScale = aspect.transform.localScale;
	}

	public virtual void Face(FacingDirections facingDir)
	{
		if (facingDirection == facingDir) return;

		Flip();
	}

	public virtual void Flip()
	{
		// Right is the first member and so equals 0, which means each call swaps Right and Left.
		facingDirection = facingDirection == 0 ? FacingDirections.Left : FacingDirections.Right;
		direction *= -1;
		// Scale is multiplied rather than set, so correctness relies on flips alternating; with
		// (−1,1,1), two flips restore the original scale.
		aspect.transform.localScale =
			Vector3.Scale(aspect.transform.localScale, flipScale);
	}

	protected virtual void Update()
	{
		HandleMovement(Time.deltaTime);
		HandleAnimator(Time.deltaTime);
	}

	#endregion

	#region Movement

	public virtual void HandleMovement(float time) {}

	#endregion

	#region Animations

	public virtual void HandleAnimator(float time) {}

	protected virtual void InitializeAnimatorParameters() {}

	public virtual void UpdateAnimator() {}

	#endregion
}
