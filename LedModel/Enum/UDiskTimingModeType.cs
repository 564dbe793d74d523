/*
 * Timing modes valued 0 to 3, with Null as the zero default.
 */
namespace LedModel.Enum
{
	/// <summary>U盘定时模式类型
	/// <para>空，读取，控制定时，重启定时</para>
	/// </summary>
	public enum UDiskTimingModeType
	{
		Null,
		Read,
		Key,
		Reboot
	}
}
