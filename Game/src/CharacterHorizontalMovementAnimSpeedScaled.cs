using MoreMountains.CorgiEngine;
using UnityEngine;

/// <summary>
/// Horizontal movement whose animation rate is scaled by animSpeedMultiplier.
/// </summary>
public class CharacterHorizontalMovementAnimSpeedScaled : CharacterHorizontalMovement
{
	public float animSpeedMultiplier = 1f;

	protected virtual void Update()
	{
		Animator animator = GetComponentInChildren<Animator>();
		if (animator != null)
			animator.speed = animSpeedMultiplier;
	}
}
