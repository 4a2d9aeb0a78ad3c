/*
 * When used, copies ageSwitchAvailability into the persistent AgeManager's canSwitchAge, enabling
 * or disabling age switching.
 */
using MoreMountains.Tools;

public class OnUseSetAgeSwitchAvailability : ActionBehaviour
{
	public bool ageSwitchAvailability;
	
	protected override void DoActionEffect(UnityEngine.Object obj)
	{
		PersistentSingleton<AgeManager>.Instance.canSwitchAge = ageSwitchAvailability;
	}
}
