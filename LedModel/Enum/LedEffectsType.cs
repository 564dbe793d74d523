namespace LedModel.Enum
{
	/// <summary>特效类型
	/// <para>空，文字，背景</para>
	/// </summary>
	public enum LedEffectsType
	{
		/// <summary>空
		/// </summary>
		Null = 0x00,
		/// <summary>文字特效
		/// </summary>
		Text = 0x01,
		/// <summary>背景特效
		/// </summary>
		Background = 0x02
	}
}
