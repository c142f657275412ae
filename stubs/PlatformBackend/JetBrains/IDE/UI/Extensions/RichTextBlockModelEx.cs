// Stand-in for the vendor platform's conversion of a text of several lines to the protocol.
using System.Linq;
using JetBrains.Rider.Model;
using JetBrains.UI.RichText;

namespace JetBrains.IDE.UI.Extensions
{
  public static class RichTextBlockModelEx
  {
    public static RichAttributedTextBlockModel ToRichAttributedTextBlockModel(this RichTextBlock block, ITextAttributesKeyProvider provider) =>
      new RichAttributedTextBlockModel(block.Lines.Select(line => line.ToModelRichText()).ToList());
  }
}
