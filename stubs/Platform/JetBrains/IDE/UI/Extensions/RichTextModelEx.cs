// Stand-in for the vendor platform's conversion of a rich text block to the protocol's form: here
// its plain text, line by line.
using JetBrains.UI.RichText;

namespace JetBrains.IDE.UI.Extensions
{
  public static class RichTextModelEx
  {
    public static string ToModelRichTextBlock(this RichTextBlock block) => block.ToString();
  }
}
