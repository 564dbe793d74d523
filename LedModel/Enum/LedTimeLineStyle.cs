/*
 * Clock line layouts valued 0 to 4 in declared order.
 */
namespace LedModel.Enum
{
	/// <summary>时钟行类型
	/// <para>所有内容在一行，各部分占一行，时钟时间在下方-样式1，时钟时间在下方-样式2，时钟时间在右方</para>
	/// </summary>
	public enum LedTimeLineStyle
	{
		Singleline,
		Multiline,
		Text_Time,
		Text_DateWeek_Time,
		Text_Date_WeekTime
	}
}
