namespace LedModel.Enum
{
	/// <summary>节目元素尺寸模式
	/// <para>节目内容，分区内容，其他</para>
	/// </summary>
	public enum LedElementSizeMode
	{
		/// <summary>节目内容
		/// </summary>
		Content,
		
		/// <summary>分区内容
		/// </summary>
		SplitContent,
		
		/// <summary>其他
		/// </summary>
		Other
	}
}
