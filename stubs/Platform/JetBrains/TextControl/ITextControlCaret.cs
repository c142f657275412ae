// Stand-in for the vendor platform's ITextControlCaret: the caret of an editor, at an offset of its
// document.
using JetBrains.DataFlow;

namespace JetBrains.TextControl
{
  public interface ITextControlCaret
  {
    IProperty<TextControlPosition> Position { get; }
    void MoveTo(int offset, CaretVisualPlacement placement);
  }
}
