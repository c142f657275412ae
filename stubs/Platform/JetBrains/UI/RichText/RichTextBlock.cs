// Stand-in for the vendor platform's RichTextBlock: formatted text of several lines, as tooltips
// show it.
using System.Collections.Generic;

namespace JetBrains.UI.RichText
{
  public class RichTextBlock
  {
    public List<string> Lines { get; } = new List<string>();

    public override string ToString() => string.Join("\n", Lines);
  }
}
