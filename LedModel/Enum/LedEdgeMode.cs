/*
 * Border modes: Static is 0, then two rotation directions and blinking.
 */
namespace LedModel.Enum
{
	/// <summary>边框模式
	/// <para>静态，顺时针，逆时针，闪烁</para>
	/// </summary>
	public enum LedEdgeMode
	{
		Static,
		Clockwise,
		CounterClockwise,
		Blink
	}
}
