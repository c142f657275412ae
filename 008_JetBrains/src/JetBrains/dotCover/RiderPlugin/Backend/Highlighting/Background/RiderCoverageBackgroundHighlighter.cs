using JetBrains.Util;

namespace JetBrains.dotCover.RiderPlugin.Backend.Highlighting.Background
{
  /// <summary>
  /// A statement's background to add to the document's markup: the statement's range and the id of
  /// its coverage highlighter.
  /// </summary>
  public class RiderCoverageBackgroundHighlighter
  {
    public RiderCoverageBackgroundHighlighter(TextRange range, string highlighterId)
    {
      Range = range;
      HighlighterId = highlighterId;
    }

    public TextRange Range { get; }
    public string HighlighterId { get; }
  }
}
