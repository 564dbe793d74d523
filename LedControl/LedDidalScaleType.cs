/*
 * Circle is 0 and Square is 1, matching the first two LedDialScaleShape values.
 */
namespace LedControl
{
  public enum LedDidalScaleType
  {
    Circle = 0,
    Square = 1
  }
}
