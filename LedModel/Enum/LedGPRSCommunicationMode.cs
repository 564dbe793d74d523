namespace LedModel.Enum
{
	/// <summary>GPRS通讯模式
	/// <para>GPRS服务器，云服务器</para>
	/// </summary>
	public enum LedGPRSCommunicationMode
	{
		/// <summary>GPRS服务器
		/// </summary>
		GprsServer,
		
		/// <summary>云服务器
		/// </summary>
		CloudServer
	}
}
