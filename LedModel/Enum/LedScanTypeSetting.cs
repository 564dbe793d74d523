/*
 * Scan control commands with explicit codes, from Pause 0x00 to Stop 0x04.
 */
namespace LedModel.Enum
{
	public enum LedScanTypeSetting
	{
		Pause = 0x00,
		Continue = 0x01,
		Next = 0x02,
		Previous = 0x03,
		Stop = 0x04
	}
}
