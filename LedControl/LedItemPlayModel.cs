namespace LedControl
{
  /// <summary>
  /// Item play modes with explicit codes zero to two; Normal is the default.
  /// </summary>
  public enum LedItemPlayModel
  {
    Normal=0,
    Locked=1,//锁定
    ByTime=2//按照时间顺序播放
  }
}
