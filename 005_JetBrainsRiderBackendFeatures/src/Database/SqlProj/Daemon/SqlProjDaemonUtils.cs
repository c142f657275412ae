/*
 * Converts a worker-reported problem into a highlighting on a document. The problem's 1-based line
 * and column are turned into a clamped offset. That offset is widened to the surrounding run of
 * non-whitespace characters, and the worker's severity is mapped to a daemon severity.
 * SqlProjHighlighting only carries the range, severity and text. Its static attribute uses an
 * invalid severity, so each instance's own Severity property decides how it is shown.
 */
using System;
using JetBrains.Annotations;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Problems;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;
using JetBrains.Text;
using JetBrains.Util;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Daemon
{
  internal static class SqlProjDaemonUtils
  {
    internal static SqlProjHighlighting CreateSqlProjHighlighting([NotNull] this SqlProjFileProblem problem, [NotNull] IDocument document)
    {
      var offset = document.GetOffset(problem);
      // The highlighted range is the run of characters around the offset that are neither
      // whitespace nor line breaks, so a problem marks the whole word it points into.
      var textRange = WordUtil.FindRange(document.Buffer, offset, predicate: c => !WhiteSpaceOrLineBreak(c));

      var range = new DocumentRange(document, textRange);
      // Asserts that the computed range is valid for this document before a highlighting is built
      // from it.
      range.AssertValid();

      var severity = problem.Severity;
      return new SqlProjHighlighting(range, severity.ToHighlightingSeverity(), problem.Text);
    }

    private static bool WhiteSpaceOrLineBreak(char c) => Char.IsWhiteSpace(c) || StringUtil.NEW_LINE_CHARACTERS.Contains(c);
    
    private static Severity ToHighlightingSeverity(this RdSqlProjDocumentProblemSeverity rdSeverity)
    {
      // Hint has no separate level here and shows as INFO, like Info. Any value not listed throws.
      return rdSeverity switch
      {
        RdSqlProjDocumentProblemSeverity.Error => Severity.ERROR,
        RdSqlProjDocumentProblemSeverity.Warn => Severity.WARNING,
        RdSqlProjDocumentProblemSeverity.Info => Severity.INFO,
        RdSqlProjDocumentProblemSeverity.Hint => Severity.INFO,
        _ => throw new ArgumentOutOfRangeException(nameof(rdSeverity), rdSeverity, null)
      };
    }

    private static int GetOffset([NotNull] this IDocument document, [NotNull] SqlProjFileProblem problem)
    {
      var line = Math.Max(AdjustPosition(problem.Line), 0);
      var column = Math.Max(AdjustPosition(problem.Column), 0);
      
      var coords = new DocumentCoords((Int32<DocLine>) line, (Int32<DocColumn>) column);

      // A line past the end of the document maps to the end of the whole text, so stale positions
      // still yield a valid offset.
      if (coords.Line >= document.GetLineCount()) 
        return document.GetTextLength();
      
      var lineOffset = document.GetLineStartOffset(coords.Line);

      // A column past the line's length is clamped to the end of that line, before its line break.
      // For example, on a line of length 10 starting at offset 40, column 15 gives the line end
      // offset and column 4 gives 44.
      return coords.Column > document.GetLineLength(coords.Line)
        ? document.GetLineEndOffsetNoLineBreak(coords.Line)
        : lineOffset + (int) coords.Column;
    }

    /// <summary>
    /// Null becomes -1, which the Math.Max in GetOffset then turns into 0.
    /// </summary>
    private static int AdjustPosition(int? lineOrColumn) => lineOrColumn is null
      ? -1
      : lineOrColumn.Value - 1;
  }
  
  /// <summary>
  /// No overlap resolution is applied to these highlightings.
  /// </summary>
  [StaticSeverityHighlighting(Severity.INVALID_SEVERITY, typeof(SqlprojStaticSeverityGroups.SqlProjects), OverlapResolve = OverlapResolveKind.NONE)]
  public class SqlProjHighlighting : ICustomSeverityHighlighting
  {
    private readonly DocumentRange myDocumentRange;
    public Severity Severity { get; }
    
    public SqlProjHighlighting(DocumentRange documentRange, Severity severity, string toolTip)
    {
      myDocumentRange = documentRange;
      Severity = severity;
      ToolTip = toolTip;
    }

    public string ToolTip { get; }
    /// <summary>
    /// The error stripe shows the same text as the tooltip.
    /// </summary>
    public string ErrorStripeToolTip => ToolTip;
    public DocumentRange CalculateRange() => myDocumentRange;
  }
}
