/*
 * Send progress callback carrying an event kind, an integer number and a message string.
 */
namespace LedControl
{
  public delegate void LedSendEvent(LedSendEventType pEvent, int Number, string Message);

  public enum LedSendEventType {
    Error,
    Update,
    End
  }
}
