/*
 * Minute unit label styles for counters, valued 0 to 3 in declared order.
 */
namespace LedModel.Enum
{
	/// <summary>计时器分钟单位类型
	/// <para>分中文缩写，分中文，分缩写，分</para>
	/// </summary>
	public enum LedCounterMinuteUnitStyle
	{
		Minute_CHN_Abb,
		Minute_CHN,
		Minute_Abb,
		Minute
	}
}
