/*
 * Element sizing sources; FromContent is zero and so is the default value.
 */
namespace LedControl
{
  public enum LedElementSizeModel
  {
    FromContent,
    FromSplitContent,
    Other
  }
}
