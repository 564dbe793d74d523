/*
 * Codes start at 1, so the default value 0 matches no color model.
 */
namespace LedControl
{
  public enum LedColorModel
  {
    Red = 1,
    RedGreen = 2,
    GreenRed = 3,
    RedGreenBlue = 4
  }
}
