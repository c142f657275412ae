// Stand-in for the vendor platform's SolutionWatchdog: watches the solutions that the shell closes.
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.ProjectModel.SolutionWatchdog
{
  public abstract class SolutionWatchdog
  {
    private readonly ILogger myLogger;

    protected SolutionWatchdog(Lifetime lifetime, ProductConfigurations productConfigurations, ISettingsStore settingsStore,
      SolutionsManager solutionsManager, ILogger logger)
    {
      myLogger = logger;
      ISolution previous = null;
      solutionsManager.RealSolution.Advise(lifetime, solution =>
      {
        if (previous != null) OnCloseSolution(previous);
        previous = solution;
      });
    }

    /// <summary>Whether a solution that stays in memory after closing is an error rather than a report.</summary>
    protected virtual bool ThrowExceptionMode => true;

    protected virtual void OnCloseSolution(ISolution solution)
    {
      myLogger.Info($"Solution '{solution.Name}' closed");
    }
  }
}
