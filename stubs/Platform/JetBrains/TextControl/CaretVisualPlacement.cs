// Stand-in for the vendor platform's CaretVisualPlacement: whether moving the caret scrolls the
// editor.
namespace JetBrains.TextControl
{
  public enum CaretVisualPlacement
  {
    DontScrollIfVisible,
    Generic
  }
}
