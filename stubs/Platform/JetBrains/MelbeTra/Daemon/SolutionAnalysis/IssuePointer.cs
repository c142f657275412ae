// Stand-in for the vendor platform's IssuePointer: a reference to an issue that the solution-wide
// analysis found (the stand-in's analysis finds none): its message, offset, severity and whether the
// user ignores it.

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis
{
  public class IssuePointer : IIssue
  {
    public IssuePointer(IssueFile file, JetBrains.Util.TextRange? range, JetBrains.MelbeTra.Daemon.SolutionAnalysis.Issues.IssueType issueType, string message,
      JetBrains.MelbeTra.Feature.Services.Daemon.Severity severity)
    {
      File = file;
      Range = range;
      IssueType = issueType;
      Message = message;
      Severity = severity;
    }

    public IssueFile File { get; }
    public JetBrains.Util.TextRange? Range { get; }
    public JetBrains.MelbeTra.Daemon.SolutionAnalysis.Issues.IssueType IssueType { get; }
    public string Message { get; }
    public int NavigationOffset => Range?.StartOffset ?? 0;
    public JetBrains.MelbeTra.Feature.Services.Daemon.Severity Severity { get; }
    public bool Ignored { get; set; }

    public JetBrains.MelbeTra.Feature.Services.Daemon.Severity GetSeverity(JetBrains.MelbeTra.Psi.IPsiSourceFile file, JetBrains.ProjectModel.ISolution solution,
      JetBrains.Application.Settings.IContextBoundSettingsStore settings) => Severity;
  }
}
