/*
 * Communication port kinds valued 0 to 4; the trailing comma adds no member.
 */
namespace LedModel.Enum
{
	/// <summary>通讯口类型
	/// <para>串口，以太网，USB，WiFi，GPRS</para>
	/// </summary>
	public enum LedPortType
	{
		SerialPort,
		Ethernet,
		USB,
		WiFi,
		GPRS,
	}
}
