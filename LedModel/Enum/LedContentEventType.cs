/*
 * Content object event kinds, with implicit values from Active at 0 to Other at 11.
 */
namespace LedModel.Enum
{
	/// <summary>节目内容对象事件类型
	/// <para>激活，改变改变大小，删除，隐藏，刷新，文字，重绘，鼠标按下，鼠标弹起，移动</para>
	/// <para>数据源可用性改变，其他</para>
	/// </summary>
	public enum LedContentEventType
	{
		Active,
		ChangeSize,
		Delete,
		Hide,
		Refresh,
		Text,
		Redraw,
		MouseDown,
		MouseUp,
		Moving,
		DataSourceEnabled,
		Other,
	}
}
