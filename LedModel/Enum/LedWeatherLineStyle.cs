namespace LedModel.Enum
{
	/// <summary>气象行类型
	/// <para>所有内容在一行，各部分占一行</para>
	/// </summary>
	public enum LedWeatherLineStyle
	{
		/// <summary>
		/// Singleline is 0, matching the counter, lunar and temperature line styles.
		/// </summary>
		Singleline,
		Multiline
	}
}
