/*
 * Dial scale mark shapes, implicitly numbered zero to three in declaration order.
 */
namespace LedControl
{
  public enum LedDialScaleShape 
  {
    Circle,
    Square,
    Number,
    RomaNumber
  }
}
