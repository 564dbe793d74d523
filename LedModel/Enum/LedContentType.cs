/*
 * Program content kinds valued 0 to 13; from Time onward each value is one below LedSubareaType's.
 */
namespace LedModel.Enum
{
	/// <summary>节目内容类型
	/// <para>空，图文，动画，时钟类型，时钟组件，计时类型，...,农历，温度，湿度，噪声，</para>
	/// <para>光照度，比分，字符串，天气</para>
	/// </summary>
	public enum LedContentType
	{
		Null,
		TextPicture,
		Animation,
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
