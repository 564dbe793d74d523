/*
 * Processing data kinds, implicitly zero to four, with nul as the default value.
 */
namespace LedControl
{
  public enum ProcessDataType
  {
    nul,
    Edge,
    Back,
    Cont,
    Code
  }
}
