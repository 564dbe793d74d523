/*
 * Lunar element kinds, implicitly numbered zero through eight in declaration order.
 */
namespace LedControl
{
  public enum LedLunarElementType
  {
    Year,
    Month,
    Day,
    Hour,
    TianGan,
    DiZhi,
    Zodiac,
    TwentyFour,
    Festival
  }
}
