/*
 * Shared audio toolkit types: how sub-items are picked, whether a sub-item is a clip or an item,
 * and two small interfaces for registered components and singleton objects.
 */
namespace AudioToolKit
{
	public enum AudioPickSubItemMode
	{
		Disabled                    = 0,
		Random                      = 1,
		RandomNotSameTwice          = 2,
		Sequence                    = 3,
		SequenceWithRandomStart     = 4,
		AllSimultaneously           = 5,
		TwoSimultaneously           = 6,
		StartLoopSequenceWithFirst  = 7,
		RandomNotSameTwiceOddsEvens = 8
	}

	public enum AudioSubItemType
	{
		Clip = 0,
		Item = 1
	}

	public interface IRegisteredComponent
	{
		System.Type GetRegisteredComponentBaseClassType();
	}

	internal interface ISingletonMonoBehaviour
	{
		bool isSingletonObject { get; }
	}
}
