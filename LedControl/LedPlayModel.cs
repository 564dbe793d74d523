/*
 * Play model byte codes; Nul holds zero and is therefore the default value.
 */
namespace LedControl
{
  public enum LedPlayModel : byte
  {
    Nul = 0,
    Num = 1,
    TimeLength = 2,
    AstTimer = 3
  }
}
