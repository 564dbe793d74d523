namespace LedModel.Enum
{
	/// <summary>显示模式
	/// <para>加载，缩放</para>
	/// </summary>
	public enum LedDisplayMode
	{
		/// <summary>
		/// Load is 0, the default display mode.
		/// </summary>
		Load,
		Resize
	}
}
