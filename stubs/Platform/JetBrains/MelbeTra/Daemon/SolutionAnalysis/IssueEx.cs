// Stand-in for the vendor platform's helpers of issues: the severity an issue is shown with, that
// of its inspection as the settings configure it.
using JetBrains.MelbeTra.Daemon.SolutionAnalysis.Issues;
using JetBrains.MelbeTra.Feature.Services.Daemon;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis
{
  public static class IssueEx
  {
    public static Severity GetSeverity(this IIssue issue) =>
      issue.IssueType is ConfigurableIssueType { Item: { } item }
        ? item.DefaultSeverity
        : Severity.WARNING;
  }
}
