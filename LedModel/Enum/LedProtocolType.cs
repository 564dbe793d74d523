namespace LedModel.Enum
{
	/// <summary>协议类型
	/// <para>3.0(一代协议)，6.0(二代协议)</para>
	/// </summary>
	public enum LedProtocolType
	{
		/// <summary>
		/// Values are fixed at 0x31 and 0x34, not counted from 0.
		/// </summary>
		V3=0x31,
		V6=0x34
	}
}
