namespace LedModel.Enum
{
	/// <summary>文字对齐方式
	/// <para>左中右对齐</para>
	/// </summary>
	public enum LedTextAlign
	{
		/// <summary>
		/// Left is 0, so default text is left aligned.
		/// </summary>
		Left,
		Center,
		Right
	}
}
