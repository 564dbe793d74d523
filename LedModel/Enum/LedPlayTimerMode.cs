namespace LedModel.Enum
{
	/// <summary>播放计时器模式
	/// <para>每天，每周，指定年月日</para>
	/// </summary>
	public enum LedPlayTimerMode
	{
		/// <summary>
		/// Everyday is 0, the default timer mode.
		/// </summary>
		Everyday,
		Weekly,
		ByDate
	}
}
