/*
 * Display kinds: Load is the default value zero, and Resize is one.
 */
namespace LedControl
{
  public enum LedDisplayType
  {
    Load,
    Resize
  }
}
