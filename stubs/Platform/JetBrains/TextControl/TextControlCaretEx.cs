// Stand-in for the vendor platform's helpers of an editor's caret: its offset in the document.
namespace JetBrains.TextControl
{
  public static class TextControlCaretEx
  {
    public static int Offset(this ITextControlCaret caret) => caret.Position.Value.Offset;
  }
}
