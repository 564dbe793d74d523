namespace LedModel.Enum
{
	/// <summary>绘制方式
	/// <para>部分，全部</para>
	/// </summary>
	public enum LedDrawMode
	{
		/// <summary>
		/// Part is 0, the default; Full is 1.
		/// </summary>
		Part,
		Full
	}
}
