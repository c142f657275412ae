// Stand-in for the vendor platform's rendered text block: its text.

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc.Render
{
  public class RichTextBlock
  {
    public RichTextBlock(string text) { Text = text; }

    public string Text { get; }
  }
}
