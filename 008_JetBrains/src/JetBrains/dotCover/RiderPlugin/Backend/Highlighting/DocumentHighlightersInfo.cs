using System.Collections.Generic;
using System.Linq;
using JetBrains.dotCover.Workspace.Contract.DocumentsMarkup;
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.dotCover.RiderPlugin.Backend.Highlighting
{
  /// <summary>
  /// The coverage highlighters that a document's markup holds, by statement: a background of its
  /// own, and the line marker that it shares with the other statements of its line.
  /// </summary>
  public class DocumentHighlightersInfo
  {
    public readonly Dictionary<StatementId, IHighlighter> StatementBackgrounds = new Dictionary<StatementId, IHighlighter>();
    public readonly Dictionary<StatementId, IHighlighter> StatementLineMarkers = new Dictionary<StatementId, IHighlighter>();

    /// <summary>
    /// The statements that share the statement's line marker, the statement included; none when it
    /// has no marker.
    /// </summary>
    public IEnumerable<StatementId> GetStatementsWithCommonLineMarkers(StatementId id)
    {
      if (!StatementLineMarkers.TryGetValue(id, out var marker))
        return Enumerable.Empty<StatementId>();
      return StatementLineMarkers.Where(pair => pair.Value == marker).Select(pair => pair.Key).ToList();
    }
  }
}
