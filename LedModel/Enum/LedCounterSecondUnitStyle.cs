/*
 * Second unit label styles for counters, valued 0 to 3 in declared order.
 */
namespace LedModel.Enum
{
	/// <summary>计时器秒单位类型
	/// <para>秒中文缩写，秒中文，秒缩写，秒</para>
	/// </summary>
	public enum LedCounterSecondUnitStyle
	{
		Second_CHN_Abb,
		Second_CHN,
		Second_Abb,
		Second
	}
}
