/*
 * Explicit values put Regular at zero, making it the default though listed second.
 */
namespace LedGraphics {
  public enum StringLengType {
    AccValue = 1,
    Regular = 0
  }
}
