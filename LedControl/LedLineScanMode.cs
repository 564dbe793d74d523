namespace LedControl
{
  /// <summary>
  /// Each byte value equals the count in its name, so zero matches no member.
  /// </summary>
  public enum LedLineScanMode : byte
  {
    line4=4,
    line8=8,
    line16=16
  }
}
