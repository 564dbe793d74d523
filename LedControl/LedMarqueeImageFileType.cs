/*
 * Marquee image fit choices with explicit codes zero to three; Normal is default.
 */
namespace LedControl
{
  public enum LedMarqueeImageFileType
  {
    Normal=0,
    Stretch=1,
    Center=2,
    Zoom=3
  }
}
