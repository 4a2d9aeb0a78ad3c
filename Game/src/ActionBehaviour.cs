using UnityEngine;

/// <summary>
/// Base of the "on use" actions. A Usable's user sends OnUse with the actor, and the action applies
/// its effect.
/// </summary>
public class ActionBehaviour : MonoBehaviour
{
	/// <summary>
	/// The use entry: the message that a Usable's user sends.
	/// </summary>
	public void OnUse(Transform actor)
	{
		DoActionEffect(actor);
	}

	protected virtual void DoActionEffect(Object obj) {}
}
