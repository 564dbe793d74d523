namespace LedModel.Enum
{
	/// <summary>农历行类型
	/// <para>所有内容在一行，各部分占一行</para>
	/// </summary>
	public enum LedLunarLineStyle
	{
		/// <summary>
		/// Singleline is 0, matching the counter, temperature and weather line styles.
		/// </summary>
		Singleline,
		Multiline
	}
}
