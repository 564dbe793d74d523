/*
 * Line layout modes; Default is zero, so an unset value reads as Default.
 */
namespace LedGraphics {
  public enum RtfLineMode {
    Default,
    MultiLine,
    SingleLine,
    AllSingle,
    VerticalContinuous
  }
}
