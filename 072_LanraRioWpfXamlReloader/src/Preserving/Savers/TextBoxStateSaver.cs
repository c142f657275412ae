/*
 * Captures a TextBox's caret position and selection length into TextBoxState, with no constructor
 * of its own.
 */
using JetBrains.Annotations;
using System.Windows.Controls;
using DependencyProperty = System.Windows.DependencyProperty;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

[UsedImplicitly]
internal class TextBoxStateSaver : StateSaver<TextBox, TextBoxState>
{
  public override TextBoxState Capture(TextBox element)
  {
    var savedState = base.Capture(element);
    // A caret at 0 with no selection and no base state is skipped. A caret at 5 with nothing
    // selected is still stored as start 5, length 0.
    if (savedState == null && element is { SelectionStart: 0, SelectionLength: 0 })
      return null;

    return (savedState ?? new TextBoxState(element)) with
    {
      SelectionStart = element.SelectionStart,
      SelectionLength = element.SelectionLength
    };
  }
}
