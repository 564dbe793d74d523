namespace LedModel.Enum
{
	/// <summary>表盘指针款式
	/// <para>第一款，第二款</para>
	/// </summary>
	public enum LedDialHandStyle
	{
		/// <summary>
		/// Style1 is 0, the default hand style.
		/// </summary>
		Style1,
		Style2
	}
}
