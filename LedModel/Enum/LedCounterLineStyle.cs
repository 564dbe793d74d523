namespace LedModel.Enum
{
	/// <summary>计时器行类型
	/// <para>所有内容在一行，各部分占一行</para>
	/// </summary>
	public enum LedCounterLineStyle
	{
		/// <summary>
		/// Singleline is 0; the Lunar, Temperature and Weather line styles share these values.
		/// </summary>
		Singleline,
		Multiline
	}
}
