namespace LedModel.Enum
{
	/// <summary>计时器计时方式
	/// <para>倒计时，正计时</para>
	/// </summary>
	public enum LedCounterMode
	{
		/// <summary>
		/// Countdown is 0, so a default counter mode counts down.
		/// </summary>
		Countdown,
		Countup
	}
}
