using JetBrains.Util;

namespace JetBrains.dotCover.RiderPlugin.Backend.Highlighting.LineMarkers
{
  /// <summary>
  /// A line's marker to add to the document's markup, shared by the statements that start on the
  /// line: the line's range and the id of the coverage highlighter of those statements together.
  /// </summary>
  public class RiderCoverageLineMarkerHighlighter
  {
    public RiderCoverageLineMarkerHighlighter(TextRange range, string highlighterId)
    {
      Range = range;
      HighlighterId = highlighterId;
    }

    public TextRange Range { get; }
    public string HighlighterId { get; }
  }
}
