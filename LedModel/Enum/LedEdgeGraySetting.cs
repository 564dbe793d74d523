namespace LedModel.Enum
{
	/// <summary>边框灰度设置
	/// <para>不设置，无灰度，有灰度</para>
	/// </summary>
	public enum LedEdgeGraySetting
	{
		/// <summary>
		/// None (0) means not set, distinct from NoGray (1).
		/// </summary>
		None,
		NoGray,
		Gray
	}
}
