namespace LedModel.Enum
{
	/// <summary>以太网DHCP模式
	/// <para>禁用，启用</para>
	/// </summary>
	public enum LedDHCPMode
	{
		/// <summary>
		/// Disabled is 0, so a default value means DHCP off.
		/// </summary>
		Disabled,
		Enabled
	}
}
