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
    /// <summary>The layer it is drawn on; null for the one of its attributes.</summary>
    int? Layer { get; }
    object UserData { get; }

    /// <summary>What the highlighter shows in the gutter; null for none.</summary>
    GutterMarkInfo GutterMarkType => null;
    AreaType AreaType => AreaType.EXACT_RANGE;
  }
}
