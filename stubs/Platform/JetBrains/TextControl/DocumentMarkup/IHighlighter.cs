// Stand-in for the vendor platform's IHighlighter: a highlighter of a range of a document's markup,
// shown with the attributes of its id on a layer.
using JetBrains.Util;

namespace JetBrains.TextControl.DocumentMarkup
{
  public interface IHighlighter
  {
    long Id { get; }
    TextRange Range { get; }
    string AttributeId { get; }
    int Layer { get; }
    object UserData { get; }
    AreaType AreaType => AreaType.EXACT_RANGE;
  }
}
