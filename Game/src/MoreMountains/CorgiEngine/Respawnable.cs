/*
 * Contract for objects notified with the checkpoint and character on player respawn.
 */
namespace MoreMountains.CorgiEngine
{
	public interface Respawnable
	{
		void OnPlayerRespawn(CheckPoint checkpoint, Character player);
	}
}
