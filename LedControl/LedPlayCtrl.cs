/*
 * Play control triggers stored as bytes, explicit codes zero to four; Num is default.
 */
namespace LedControl
{
  public enum LedPlayCtrl : byte
  {
    Num = 0,
    Timer = 1,
    Manual = 2,
    Sensor = 3,
    Promptly = 4
  }
}
