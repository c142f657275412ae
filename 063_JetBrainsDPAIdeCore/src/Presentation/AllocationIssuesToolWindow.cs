using DPA.Core.Model;
using DPA.Core.Presentation.Impl;
using DPA.Core.Processing;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.DPA.Ide.Core.Presentation
{
  /// <summary>The tool window's tab of the memory allocation issues: closures, large object heap and small object heap allocations.</summary>
  public class AllocationIssuesToolWindow : IssuesToolWindow
  {
    public AllocationIssuesToolWindow(Lifetime lifetime, ISolution solution, IReadyIssuesProvider issues, ModifiedRangeStorage rangeStorage)
      : base(lifetime, solution, issues, rangeStorage, type => type is IssueType.Closure or IssueType.Loh or IssueType.TopSoh, true)
    {
    }
  }
}
