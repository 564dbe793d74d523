/*
 * Ethernet communication modes, from Directly at 0 to CloudServer at 3.
 */
namespace LedModel.Enum
{
	/// <summary>以太网通讯模式
	/// <para>直连，指定IP，本地服务器，云服务器</para>
	/// </summary>
	public enum LedEthernetCommunicationMode
	{
		Directly,
		FixedIP,
		LocalServer,
		CloudServer
	}
}
