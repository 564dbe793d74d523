namespace LedModel.Enum
{
	/// <summary>字符串显示方式
	/// <para>保存：保存数据，播放节目有效；立即：显示数据立即有效</para>
	/// </summary>
	public enum LedStringDisplayWay
	{
		/// <summary>保存
		/// </summary>
		Save = 0,
		
		/// <summary>立即
		/// </summary>
		Promptly = 2
	}
}
