namespace LedModel.Enum
{
	/// <summary>节目元素数据格式类型
	/// <para>正常，压缩</para>
	/// </summary>
	public enum LedElementDataFormat
	{
		/// <summary>正常
		/// </summary>
		Normal,
		
		/// <summary>压缩
		/// </summary>
		Compression
	}
}
