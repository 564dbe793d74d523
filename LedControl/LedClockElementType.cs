/*
 * Parts a clock can show, implicitly numbered zero through seven in declaration order.
 */
namespace LedControl
{
  public enum LedClockElementType
  {
    Year,
    Month,
    Day,
    Hour,
    Minute,
    Second,
    Week,
    Zodiac
  }
}
