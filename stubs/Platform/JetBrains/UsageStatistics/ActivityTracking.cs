// Stand-in for the vendor platform's ActivityTracking: the usage-statistics session of the open
// solution. Restarting the session reads what the solution uses (the target frameworks of its
// projects and their number) and hands the result to its listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel;

namespace JetBrains.UsageStatistics
{
  [ShellComponent]
  public class ActivityTracking
  {
    private readonly SolutionsManager mySolutionsManager;

    public ActivityTracking(SolutionsManager solutionsManager) { mySolutionsManager = solutionsManager; }

    public ISignal<FrontStatisticsResult> FrontStatisticsResultReady { get; } = new Signal<FrontStatisticsResult>();

    public void RestartSession()
    {
      var projects = mySolutionsManager.Solution?.GetAllProjects().ToList() ?? new List<IProject>();
      FrontStatisticsResultReady.Fire(new FrontStatisticsResult(Guid.NewGuid().ToString("N"), new List<string>(),
        projects.SelectMany(p => p.TargetFrameworkIds).Select(f => f.PresentableString).Distinct().OrderBy(f => f).ToList(), projects.Count));
    }
  }
}
