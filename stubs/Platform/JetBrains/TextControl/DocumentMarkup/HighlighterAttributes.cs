// Stand-in for the vendor platform's HighlighterAttributes: how a highlighter is drawn, where it is not
// drawn with the attributes of a registered id.
namespace JetBrains.TextControl.DocumentMarkup
{
  public sealed class HighlighterAttributes
  {
    public static readonly HighlighterAttributes UNDEFINED = new HighlighterAttributes();
  }
}
