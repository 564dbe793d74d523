namespace LedModel.Enum
{
	/// <summary>天气显示样式类型
	/// <para>当天，三天</para>
	/// </summary>
	public enum LedWeatherDisplayStyle
	{
		/// <summary>当天
		/// </summary>
		Today,
		
		/// <summary>三天
		/// </summary>
		Triduum
	}
}
