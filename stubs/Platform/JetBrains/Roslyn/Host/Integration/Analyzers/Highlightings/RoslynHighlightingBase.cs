// Stand-in for the vendor platform's RoslynHighlightingBase: the highlighting of a diagnostic that
// the analyzer worker reports for a range of a project's file.
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.ProjectModel;
using JetBrains.Roslyn.Host.Models;

namespace JetBrains.Roslyn.Host.Integration.Analyzers.Highlightings
{
  public abstract class RoslynHighlightingBase : IHighlighting
  {
    private readonly DocumentRange myRange;

    protected RoslynHighlightingBase(IProject project, RdProjectId projectId, RdDiagnosticHighlighterKey key, string toolTip, string filePath,
      DocumentRange range, string configurableSeverityId, Severity severity, string source, string title)
    {
      Project = project;
      ProjectId = projectId;
      Key = key;
      ToolTip = toolTip;
      FilePath = filePath;
      myRange = range;
      ConfigurableSeverityId = configurableSeverityId;
      Severity = severity;
      Source = source;
      Title = title;
    }

    public IProject Project { get; }
    public RdProjectId ProjectId { get; }
    public RdDiagnosticHighlighterKey Key { get; }
    public string ToolTip { get; }
    public string ErrorStripeToolTip => ToolTip;
    public string FilePath { get; }
    public string ConfigurableSeverityId { get; }
    public Severity Severity { get; }
    /// <summary>Where the diagnostic comes from (an analyzer, the compiler, edit and continue).</summary>
    public string Source { get; }
    public string Title { get; }

    public DocumentRange CalculateRange() => myRange;
  }
}
