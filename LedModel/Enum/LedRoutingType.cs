/*
 * Routing types 0 to 5; None is 0xFF, not the zero default.
 */
namespace LedModel.Enum
{
	/// <summary>走线类型
	/// <para>普通P10-1，普通P16-1，普通P10-2，普通P10-3，通用1，通用2，空</para>
	/// </summary>
	public enum LedRoutingType
	{
		RegularP101,
		RegularP161,
		RegularP102,
		RegularP103,
		Common1,
		Common2,
		None=0xFF,
	}
}
