/*
 * Codes 0 to 5 name the settings, while None sits apart at 0xff, which is 255.
 */
namespace LedControl
{
  public enum LedRoutingSetingType
  {
    RegularP101 = 0,
    RegularP161 = 1,
    RegularP102 = 2,
    RegularP103 = 3,
    Common1 = 4,
    Common2 = 5,
    None = 0xff
  }
}
