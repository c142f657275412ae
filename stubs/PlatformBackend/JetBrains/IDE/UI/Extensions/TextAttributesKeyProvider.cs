// Stand-in for the vendor platform's provider of the IDE's text attributes keys (the protocol's keys carry no name here).
using JetBrains.Application;
using JetBrains.Rider.Model.HighlighterRegistration;
using JetBrains.UI.RichText;

namespace JetBrains.IDE.UI.Extensions
{
  [ShellComponent]
  public class TextAttributesKeyProvider : ITextAttributesKeyProvider
  {
    public TextAttributesKeyModel GetKey(TextStyle style) => new TextAttributesKeyModel();
  }
}
