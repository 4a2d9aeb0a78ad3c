using AdvancedInspector;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Serialization;

// KEYWORDS: take away player control, cancel player control till re control action

/// <summary>
/// Prevents the main character from moving when used
/// </summary>
public class ActionForceRemovePlayerControl : ActionBehaviour
{
	[FormerlySerializedAs("controlValue")]
	[Descriptor("Controllable")]
	public bool playerControl = true;

	protected override void DoActionEffect(Object obj)
	{
		// Turns off the main character's movement. Nothing in this action turns it back on.
		Singleton<MainCharacter>.Instance.CanMove = false;
	}
}
