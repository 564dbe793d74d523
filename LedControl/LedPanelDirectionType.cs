/*
 * Panel orientation choices, implicitly zero to three, with Normal as the default.
 */
namespace LedControl
{
  public enum LedPanelDirectionType
  {
    Normal,
    UP,
    Down,
    Overturn
  }
}
