/*
 * Four effect quality levels, from High as 0 down to Fastest as 3.
 */
namespace FxProNS
{
	public enum EffectsQuality
	{
		High    = 0,
		Normal  = 1,
		Fast    = 2,
		Fastest = 3
	}
}
