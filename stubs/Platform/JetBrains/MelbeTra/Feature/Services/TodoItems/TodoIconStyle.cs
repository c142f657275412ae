// Stand-in for the vendor platform's TodoIconStyle: the icon of a pattern of TODO items.

namespace JetBrains.MelbeTra.Feature.Services.TodoItems
{
  public enum TodoIconStyle
  {
    DevensEye,
    Checkmark,
    Bookmark,
    Pinpoint,
    CheckBox,
    Error
  }
}
