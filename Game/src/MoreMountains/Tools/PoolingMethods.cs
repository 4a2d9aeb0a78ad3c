/*
 * Four ways a pool can choose objects, in order or at random.
 */
namespace MoreMountains.Tools
{
	public enum PoolingMethods
	{
		OriginalOrder           = 0,
		OriginalOrderSequential = 1,
		RandomBetweenObjects    = 2,
		RandomPoolSizeBased     = 3
	}
}
