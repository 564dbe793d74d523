namespace LedModel.Enum
{
	/// <summary>创建方式
	/// <para>默认，手动，云平台</para>
	/// </summary>
	public enum LedCreationMethod
	{
		/// <summary>
		/// Default is 0, the value of an unset creation method.
		/// </summary>
		Default,
		Manual,
		Cloud
	}
}
