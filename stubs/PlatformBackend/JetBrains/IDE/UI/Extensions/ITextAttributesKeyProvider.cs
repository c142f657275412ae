// Stand-in for the vendor platform's ITextAttributesKeyProvider: the IDE's text attributes key of a text style.
using JetBrains.Rider.Model.HighlighterRegistration;
using JetBrains.UI.RichText;

namespace JetBrains.IDE.UI.Extensions
{
  public interface ITextAttributesKeyProvider
  {
    TextAttributesKeyModel GetKey(TextStyle style);
  }
}
