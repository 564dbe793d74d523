/*
 * Day unit label styles for counters, valued 0 to 2 in declared order.
 */
namespace LedModel.Enum
{
	/// <summary>计时器天单位类型
	/// <para>天中文缩写，天缩写，天</para>
	/// </summary>
	public enum LedCounterDayUnitStyle
	{
		Day_CHN_Abb,
		Day_Abb,
		Day
	}
}
