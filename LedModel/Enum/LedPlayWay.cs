/*
 * Program play ways valued 0 to 4, with Normal as the zero default.
 */
namespace LedModel.Enum
{
	/// <summary>节目播放方式类型
	/// <para>正常，计时，手动，触发，立即</para>
	/// </summary>
	public enum LedPlayWay
	{
		Normal,
		Timer,
		Manual,
		Sensor,
		Promptly
	}
}
