using DPA.Core.Model;
using DPA.Core.Presentation.Impl;
using DPA.Core.Processing;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.DPA.Ide.Core.Presentation
{
  /// <summary>The tool window's tab of the web issues: the durations of ASP.NET controller actions, handlers and view components.</summary>
  public class AspIssuesToolWindow : IssuesToolWindow
  {
    public AspIssuesToolWindow(Lifetime lifetime, ISolution solution, IReadyIssuesProvider issues, ModifiedRangeStorage rangeStorage)
      : base(lifetime, solution, issues, rangeStorage, type => type is IssueType.AspControllerActionDuration or IssueType.AspHandlerDuration or IssueType.AspViewComponentDuration, false)
    {
    }
  }
}
