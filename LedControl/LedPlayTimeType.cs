/*
 * Play time scopes, implicitly zero to two, with Everyday as the default.
 */
namespace LedControl
{
  public enum LedPlayTimeType
  {
    Everyday,
    Week,
    Date
  }
}
