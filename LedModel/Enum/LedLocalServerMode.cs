namespace LedModel.Enum
{
	/// <summary>本地服务器模式
	/// <para>禁用，启用</para>
	/// </summary>
	public enum LedLocalServerMode
	{
		/// <summary>
		/// Disabled is 0, so a default value means the local server is off.
		/// </summary>
		Disabled,
		Enabled
	}
}
