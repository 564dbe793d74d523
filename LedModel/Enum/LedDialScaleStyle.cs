/*
 * Dial scale mark styles, valued 0 to 3 in declared order.
 */
namespace LedModel.Enum
{	
	/// <summary>表盘刻度款式
	/// <para>点划线，点，阿拉伯数字，罗马数字</para>
	/// </summary>
	public enum LedDialScaleStyle
	{
		Circle,
		Square,
		Arabic_Numerals,
		Roman_Numerals
	}
}
