/*
 * Readback content kinds valued 0 to 6, with Null as the zero default.
 */
namespace LedModel.Enum
{
	/// <summary>回读内容类型
	/// <para>空，文字，图片，时间，表盘，传感器，GIF</para>
	/// </summary>
	public enum LedReadbackContentType
	{
		Null,
		Text,
		Picture,
		Time,
		Dial,
		Sensor,
		GIF
	}
}
