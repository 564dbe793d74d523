namespace LedModel.Enum
{
	/// <summary>显示屏状态
	/// <para>离线，在线</para>
	/// </summary>
	public enum LedPanelState
	{
		/// <summary>离线
		/// </summary>
		Offline,
		
		/// <summary>在线
		/// </summary>
		Online
	}
}
