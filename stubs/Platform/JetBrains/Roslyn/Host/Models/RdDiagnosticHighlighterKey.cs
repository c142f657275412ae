// Stand-in for the vendor platform's RdDiagnosticHighlighterKey: the key of a diagnostic that the
// analyzer worker reports, by its id and its place in the file.
namespace JetBrains.Roslyn.Host.Models
{
  public sealed class RdDiagnosticHighlighterKey
  {
    public RdDiagnosticHighlighterKey(string diagnosticId, int start, int end)
    {
      DiagnosticId = diagnosticId;
      Start = start;
      End = end;
    }

    public string DiagnosticId { get; }
    public int Start { get; }
    public int End { get; }
  }
}
