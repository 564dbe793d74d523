/*
 * UDP hole punching commands with explicit codes 0x01 to 0x05; no member is zero.
 */
namespace LedModel.Enum
{
	/// <summary>UDP打洞命令
	/// <para>注册到服务器，发送心跳包，请求连接，设备信息，发送测试数据</para>
	/// </summary>
	public enum UDPHoleCommand
	{
		RegisterToServer = 0x01,
		SendHeartbeat = 0x02,
		RequestConnect = 0x03,
		DeviceInfo = 0x04,
		SendTestData = 0x05
	}
}
