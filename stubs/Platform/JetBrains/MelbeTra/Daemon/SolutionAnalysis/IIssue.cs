// Stand-in for the vendor platform's IIssue: an issue that an inspection found in a file: its file,
// range, kind and message.
using JetBrains.MelbeTra.Daemon.SolutionAnalysis.Issues;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis
{
  public interface IIssue
  {
    IssueFile File { get; }
    TextRange? Range { get; }
    IssueType IssueType { get; }
    string Message { get; }
  }
}
