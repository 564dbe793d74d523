/*
 * Implicit codes run from Text at 0 to Excel at 19; Clock is 9 here, not LedContentType's 3.
 */
namespace LedControl
{
  public enum LedmarqueeContentType
  {
    Text,
    Gif,
    Grid,
    Word,
    Flash,
    Picture,
    Screen,
    Animation,
    AnimationNew,
    Clock,
    Dial,

    Counter,
    Lunar,
    Temperature,
    Humidity,
    Noise,
    Score,

    Richtext,
    WifiText,

    Excel
  }
}
