/*
 * A pooled crowd member that, once the main character exists, checks each frame whether it has
 * drifted beyond the camera's half-width from that character. When it has, it calls Recycle with
 * the opposite side. Start waits for the character, caches it and the main camera, and only then
 * allows recycling. Recycle is empty here.
 */
using System.Collections;
using MoreMountains.Tools;
using UnityEngine;

public class PoolableCrowdElement : PoolableObject
{
	protected int     exitDirection;
	protected bool	  recyclingAllowed;
	protected Transform cachedMainCharacterTransform;
	protected Camera    cachedCamera;
	protected CrowdRandomizer cachedCrowdRandomizer;

	protected virtual IEnumerator Start()
	{
		while (!ZENDATRAUtils.ExistsInScene<MainCharacter>())
			yield return null;

		cachedMainCharacterTransform = Singleton<MainCharacter>.Instance.transform;
		cachedCamera = Camera.main;

		cachedCrowdRandomizer = GetComponent<CrowdRandomizer>();

		recyclingAllowed = true;
	}

	public virtual void Recycle(int preferredDir) {}

	#region MoreMountains

	private void Update()
	{
		if (!recyclingAllowed) return;

		// Example: leaving on the right gives exitDirection 1, so Recycle receives −1, the left
		// side.
		if (ShouldRecycle(out exitDirection))
			Recycle(-exitDirection);
	}

	#endregion

	protected float __deltaX, __maxVisibleDistX;

	protected virtual bool ShouldRecycle(out int exitDir)
	{
		__deltaX = transform.position.x - cachedMainCharacterTransform.position.x;
		// This is the half view width of an orthographic camera. For example, size 5 at a 16:9
		// aspect gives about 8.9 units.
		__maxVisibleDistX = cachedCamera.orthographicSize * cachedCamera.aspect;
		
		if (__deltaX > __maxVisibleDistX)
		{
			exitDir = 1;
			return true;
		}

		if (__deltaX < -__maxVisibleDistX)
		{
			exitDir = -1;
			return true;
		}

		exitDir = 0; 
		return false;
	}
}
