namespace LedModel.Enum
{
	/// <summary>素材类型
	/// <para>空，gif, flash,图片，文本</para>
	/// </summary>
	public enum LedMaterialType
	{
		/// <summary>
		/// Null is 0, so an unset value reads as no material.
		/// </summary>
		Null,
		Gif,
		Flash,
		image,
		Text
	}
}
