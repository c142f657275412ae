/*
 * Captures a RichTextBox's whole document as plain text, from ContentStart to ContentEnd, at order
 * 300 with no dependency properties.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using System.Windows.Controls;
using System.Windows.Documents;
using DependencyProperty = System.Windows.DependencyProperty;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

[UsedImplicitly]
internal class RichTextBoxStateSaver : StateSaver<RichTextBox, RichTextBoxState>
{
  public RichTextBoxStateSaver()
    : base(e => new RichTextBoxState(e), new List<DependencyProperty>(), 0) { }


  public override int Order => 300;


  public override RichTextBoxState Capture(RichTextBox element)
  {
    var savedState = base.Capture(element);
    var text = new TextRange(element.Document.ContentStart, element.Document.ContentEnd);
    // Whitespace-only text counts as empty, so a box holding only an empty paragraph yields no
    // record unless the base captured something.
    if (savedState == null &&
        string.IsNullOrWhiteSpace(text.Text))
      return null;

    // Only plain text is stored, so formatting is lost when the state is restored.
    return (savedState ?? new RichTextBoxState(element)) with
    {
      Content = text.Text
    };
  }
}
