/*
 * Restores a RichTextBox's captured plain text as a single paragraph, which drops any formatting.
 */
using System.Windows.Controls;
using System.Windows.Documents;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

internal record RichTextBoxState(RichTextBox Element) : ElementState<RichTextBox>(Element)
{
  public string Content { get; init; }
  public override void Restore()
  {
    base.Restore();

    var text = new TextRange(Element.Document.ContentStart, Element.Document.ContentEnd);

    // Both sides are trimmed, so text that differs only by leading or trailing whitespace keeps
    // the existing document.
    if (text.Text.Trim() == Content.Trim())
      return; // skip resetting doc if it's the same

    Element.Document.Blocks.Clear();
    Element.Document.Blocks.Add(new Paragraph(new Run(Content)));
  }
}
