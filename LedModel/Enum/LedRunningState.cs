namespace LedModel.Enum
{
	/// <summary>运行状态
	/// <para>停止，运行</para>
	/// </summary>
	public enum LedRunningState
	{
		/// <summary>
		/// Stopped is 0, so a default state means not running.
		/// </summary>
		Stopped,
		Running
	}
}
