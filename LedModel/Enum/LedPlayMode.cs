/*
 * Play modes valued 0 to 3, with Null as the zero default.
 */
namespace LedModel.Enum
{
	/// <summary>播放模式
	/// <para>空，针对数字，时间区间，天文时钟</para>
	/// </summary>
	public enum LedPlayMode
	{
		Null,
		Number,
		TimeSpan,
		AstronomicalClock
	}
}
