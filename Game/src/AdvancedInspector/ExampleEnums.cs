/*
 * Sample enums; MyEnum uses distinct powers of two, so bitwise combinations of its values stay
 * distinguishable.
 */
namespace AdvancedInspector
{
	public enum ByteEnum : byte
	{
		One   = 1,
		Two   = 2,
		Three = 3
	}

	public enum MyCollectionEnum
	{
		ZeroValue   = 0,
		FirstValue  = 1,
		SecondValue = 2,
		ThirdValue  = 3,
		ForthValue  = 4
	}

	public enum MyEnum
	{
		FirstValue  = 1,
		SecondValue = 2,
		ThirdValue  = 4,
		ForthValue  = 8
	}
}
