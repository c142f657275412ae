using DPA.Core.Model;
using DPA.Core.Presentation.Impl;
using DPA.Core.Processing;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.DPA.Ide.Core.Presentation
{
  /// <summary>The tool window's tab of the database issues: the counts of commands, records and connections and the commands' durations.</summary>
  public class SqlIssuesToolWindow : IssuesToolWindow
  {
    public SqlIssuesToolWindow(Lifetime lifetime, ISolution solution, IReadyIssuesProvider issues, ModifiedRangeStorage rangeStorage)
      : base(lifetime, solution, issues, rangeStorage, type => type is IssueType.SqlCommandCount or IssueType.SqlRecordCount or IssueType.SqlConnectionCount or IssueType.SqlCommandDuration, false)
    {
    }
  }
}
