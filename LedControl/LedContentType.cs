/*
 * Content kinds stored as a byte, with explicit codes 0 to 11 fixing each value.
 */
namespace LedControl
{
  public enum LedContentType : byte
  {
    Animation = 0,
    Text = 1,
    Marquee = 2,
    Clock = 3,
    Dial = 4,
    Counter = 5,
    Lunar = 6,
    Temperature = 7,
    Humidity = 8,
    Noise = 9,
    Luminance = 10,
    Score=11
  }
}
