/*
 * Temperature unit label styles, valued 0 to 2 in declared order.
 */
namespace LedModel.Enum
{
	/// <summary>温度单位类型
	/// <para>摄氏度，摄氏度度，度</para>
	/// </summary>
	public enum LedTemperatureUnitStyle
	{
		Centigrade,
		Degree_CHN,
		Degree
	}
}
