/*
 * Hour unit label styles for counters, valued 0 to 3 in declared order.
 */
namespace LedModel.Enum
{
	/// <summary>计时器小时单位类型
	/// <para>时中文缩写，时中文，时缩写，时</para>
	/// </summary>
	public enum LedCounterHourUnitStyle
	{
		Hour_CHN_Abb,
		Hour_CHN,
		Hour_Abb,
		Hour
	}
}
