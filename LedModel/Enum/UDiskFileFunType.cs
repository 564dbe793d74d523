/*
 * Combinable function flags: Data, Timing and Code use separate bits 1, 2 and 4.
 */
namespace LedModel.Enum
{
	/// <summary>U盘文件功能类型
	/// <para>空，数据，定时，代码</para>
	/// </summary>
	[System.Flags]
	public enum UDiskFileFunType
	{
		Null = 0,
		Data = 0x01,
		Timing = 0x02,
		Code = 0x04,
	}
}
