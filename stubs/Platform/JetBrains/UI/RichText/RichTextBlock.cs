// Stand-in for the vendor platform's RichTextBlock: formatted text of several lines, as tooltips
// show it.
using System.Collections.Generic;

namespace JetBrains.UI.RichText
{
  public class RichTextBlock
  {
    public RichTextBlock() { }
    public RichTextBlock(string text) { Lines.Add(text); }
    public RichTextBlock(RichText text) : this(text.Text) { }

    public List<string> Lines { get; } = new List<string>();

    public void AddLines(RichTextBlock block) => Lines.AddRange(block.Lines);

    public override string ToString() => string.Join("\n", Lines);
  }
}
