// Stand-in for the vendor platform's conversion of rich texts to the protocol: each part with the IDE's key of its style.
using System.Linq;
using JetBrains.Rider.Model;
using JetBrains.UI.RichText;

namespace JetBrains.IDE.UI.Extensions
{
  public static class RichTextModelEx
  {
    public static RichTextModel ToRichAttributedTextModel(this RichText text, ITextAttributesKeyProvider provider) =>
      new RichTextModel(text.Parts.Select(part => new RichStringModel(part.Text, attributes: provider.GetKey(part.Style))).ToList());

    public static RichTextModel ToModelRichText(this string text) =>
      new RichTextModel(new System.Collections.Generic.List<RichStringModel> {new RichStringModel(text)});

    public static RichTextModel ToModelRichText(this RichText text) =>
      new RichTextModel(text.Parts.Select(part => new RichStringModel(part.Text)).ToList());
  }
}
