// Stand-in for the vendor platform's IssueTypeGroup: the issue types that a view of the solution's issues shows together.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis.Issues
{
  public class IssueTypeGroup
  {
    public IssueTypeGroup(IssueType issueType, bool isGroup)
    {
      IssueTypes = new[] { issueType };
      IsGroup = isGroup;
    }

    public IReadOnlyList<IssueType> IssueTypes { get; }
    public bool IsGroup { get; }
  }
}
