namespace LedModel.Enum
{
	/// <summary>表盘时差
	/// <para>负时差，正时差</para>
	/// </summary>
	public enum LedDialTimeDifference
	{
		/// <summary>
		/// Nagetive is 0, the default; Positive is 1.
		/// </summary>
		Nagetive,
		Positive
	}
}
