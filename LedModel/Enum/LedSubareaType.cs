/*
 * Subarea kinds valued 0 to 14; Subtitle at 1 pushes Time onward one above LedContentType's
 * values.
 */
namespace LedModel.Enum
{
	/// <summary>分区类型
	/// <para>空，字幕，动画，图文，时钟，表盘，计时器，农历，温度，湿度，噪声，光照度，比分，字符串，天气</para>
	/// </summary>
	public enum LedSubareaType
	{
		Null,
		Subtitle,
		Animation,
		PictureText,
		Time,
		Dial,
		Counter,
		Lunar,
		Temperature,
		Humidity,
		Noise,
		Luminance,
		MatchScoring,
		String,
		Weather
	}
}
