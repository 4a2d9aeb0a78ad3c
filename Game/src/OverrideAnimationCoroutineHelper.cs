using UnityEngine;

/// <summary>
/// Runs an override animation coroutine on its object, and holds what it was started with.
/// </summary>
public class OverrideAnimationCoroutineHelper : MonoBehaviour
{
	public string animationName;
	public float animationExitTime;
	public string coroutineName;
	public int overrideLayerIndex;

	/// <summary>
	/// Gives the helper on the object, adding one where there is none.
	/// </summary>
	public static OverrideAnimationCoroutineHelper AddHelperTo(GameObject obj, string animationName, float animationExitTime, string coroutineName, int overrideLayerIndex)
	{
		OverrideAnimationCoroutineHelper helper = obj.GetComponent<OverrideAnimationCoroutineHelper>();
		if (helper == null)
			helper = obj.AddComponent<OverrideAnimationCoroutineHelper>();

		helper.animationName = animationName;
		helper.animationExitTime = animationExitTime;
		helper.coroutineName = coroutineName;
		helper.overrideLayerIndex = overrideLayerIndex;
		return helper;
	}
}
