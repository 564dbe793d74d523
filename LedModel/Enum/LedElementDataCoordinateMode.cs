namespace LedModel.Enum
{
	/// <summary>节目元素数据坐标模式
	/// <para>对齐，不对齐</para>
	/// </summary>
	public enum LedElementDataCoordinateMode
	{
		/// <summary>对齐模式
		/// </summary>
		Aligned,
		
		/// <summary>不对齐模式
		/// </summary>
		Unaligned
	}
}
