using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.Rider.Sqlproj.Worker.Backend.Generated;
using JetBrains.Util;
using Rider.Sqlproj.Host.Projects.Problems;

namespace Rider.Sqlproj.Host.Daemon;

internal static class SqlProjDaemonUtils
{
    /// <summary>
    /// Highlights the run of non-blank characters at the problem's line and column (1-based); a
    /// position past the end of its line or of the document is moved back to that end.
    /// </summary>
    internal static SqlProjHighlighting CreateSqlProjHighlighting(SqlProjFileProblem problem, IDocument document)
    {
        var text = document.GetText();
        var offset = GetOffset(text, problem.Line, problem.Column);
        var start = offset;
        while (start > 0 && !char.IsWhiteSpace(text[start - 1]))
            start--;
        var end = offset;
        while (end < text.Length && !char.IsWhiteSpace(text[end]))
            end++;
        return new SqlProjHighlighting(new DocumentRange(document, new TextRange(start, end)), problem.Severity.ToHighlightingSeverity(), problem.Text);
    }

    private static Severity ToHighlightingSeverity(this RdSqlProjDocumentProblemSeverity severity) => severity switch
    {
        RdSqlProjDocumentProblemSeverity.Error => Severity.ERROR,
        RdSqlProjDocumentProblemSeverity.Warning => Severity.WARNING,
        _ => Severity.INFO
    };

    private static int GetOffset(string text, int? line, int? column)
    {
        var lineStart = 0;
        for (var i = 1; i < (line ?? 1); i++)
        {
            var lineBreak = text.IndexOf('\n', lineStart);
            if (lineBreak < 0)
                return text.Length;
            lineStart = lineBreak + 1;
        }

        var lineEnd = text.IndexOf('\n', lineStart);
        if (lineEnd < 0)
            lineEnd = text.Length;
        else if (lineEnd > lineStart && text[lineEnd - 1] == '\r')
            lineEnd--;
        return Math.Min(lineStart + Math.Max((column ?? 1) - 1, 0), lineEnd);
    }
}

/// <summary>A problem that the worker reports, shown in its document with its own severity.</summary>
internal class SqlProjHighlighting : IHighlighting
{
    private readonly DocumentRange _range;

    public SqlProjHighlighting(DocumentRange range, Severity severity, string toolTip)
    {
        _range = range;
        Severity = severity;
        ToolTip = toolTip;
    }

    public Severity Severity { get; }
    public string ToolTip { get; }
    public string ErrorStripeToolTip => ToolTip;
    public DocumentRange CalculateRange() => _range;
}
