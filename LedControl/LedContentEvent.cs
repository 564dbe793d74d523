/*
 * Content notification callback: the event kind from the enum below comes first, then the object
 * that raised it.
 */
namespace LedControl
{
  public delegate void LedContentEvent(LedContentEventType type, object sender);

  public enum LedContentEventType
  {
    Active,
    ChangeSize,
    Delete,
    Hide,
    Refresh,
    Text,
    Redraw,
    Other,
    MouseDown,
    MouseUp,
    Moving
  }
}
