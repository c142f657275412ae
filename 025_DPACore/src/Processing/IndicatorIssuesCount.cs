/*
 * Keeps the IDE indicator's issue counts current: each time an issue is added to or removed from
 * the ready issues, every ready issue is recounted into allocation, SQL and ASP.NET groups, and
 * the result is published through Count.
 */
using System.Linq;
using DPA.Core.Model;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;

namespace DPA.Core.Processing
{
  /// <summary>How many issues of each kind a build configuration has, for the IDE's indicator.</summary>
  public readonly record struct IssuesCountByKind(int AllocationIssuesCount, int SqlIssuesCount, int AspIssuesCount)
  {
    public int IssuesCount => AllocationIssuesCount + SqlIssuesCount + AspIssuesCount;
  }

  /// <summary>Counts the issues ready to be shown, by kind, each time they change.</summary>
  public class IndicatorIssuesCount
  {
    /// <summary>
    /// Starts at all zeros, so the indicator shows no issues until the first change arrives.
    /// </summary>
    private readonly IDataController<IssuesCountByKind> myCount = DataProviders.Create(default(IssuesCountByKind));

    public IndicatorIssuesCount(IReadyIssuesProvider readyIssuesProvider, Lifetime lifetime)
    {
      // The count is rebuilt from the whole set, not adjusted by the one change, so handled events
      // stop when the lifetime ends.
      readyIssuesProvider.ActualIssues.AddRemove.Advise(lifetime, _ =>
      {
        // The types are taken once, so all three counts come from the same snapshot.
        var types = readyIssuesProvider.ActualIssues.Values.Select(issue => issue.Type).ToList();
        myCount.Value = new IssuesCountByKind(
          types.Count(type => type is IssueType.Closure or IssueType.Loh or IssueType.TopSoh),
          types.Count(type => type is IssueType.SqlCommandCount or IssueType.SqlRecordCount or IssueType.SqlConnectionCount or IssueType.SqlCommandDuration),
          types.Count(type => type is IssueType.AspControllerActionDuration or IssueType.AspHandlerDuration or IssueType.AspViewComponentDuration));
      });
    }

    public IDataProvider<IssuesCountByKind> Count => myCount;
  }
}
