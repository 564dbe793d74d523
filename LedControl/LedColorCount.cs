/*
 * Color counts with implicit values, so One is 0, Two is 1 and Three is 2.
 */
namespace LedControl
{
  public enum LedColorCount
  {
    One,
    Two,
    Three
  }
}
