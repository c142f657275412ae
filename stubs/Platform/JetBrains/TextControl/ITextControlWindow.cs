// Stand-in for the vendor platform's ITextControlWindow: the window that shows an editor, whether
// it has the focus and whether it is on the screen.
using JetBrains.DataFlow;

namespace JetBrains.TextControl
{
  public interface ITextControlWindow
  {
    IProperty<bool> IsFocused { get; }
    IProperty<bool> IsVisibleOnScreen { get; }
  }
}
