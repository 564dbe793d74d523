/*
 * Four ways to size a background; declaration order gives them values zero to three.
 */
namespace LedControl
{
  public enum LedBackgroundSizeModel 
  {
    Center,
    Fill,
    Struk,
    AutoSize
  }
}
