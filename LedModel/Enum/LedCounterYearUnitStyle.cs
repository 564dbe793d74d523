/*
 * Year unit label styles for counters, valued 0 to 2 in declared order.
 */
namespace LedModel.Enum
{
	/// <summary>计时器年单位类型
	/// <para>年中文缩写，年缩写，年</para>
	/// </summary>
	public enum LedCounterYearUnitStyle
	{
		Year_CHN_Abb,
		Year_Abb,
		Year
	}
}
