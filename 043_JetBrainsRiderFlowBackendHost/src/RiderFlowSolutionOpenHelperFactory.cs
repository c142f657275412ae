/*
 * Turns the requested open strategy into a helper: a plain open gets the shared default,
 * postprocess and change-collection strategies get their own helpers, and unknown kinds are logged
 * as errors and fall back to the default.
 */
using JetBrains.Application;
using JetBrains.Lifetimes;
using JetBrains.RdBackend.Common.Features.ProjectModel.ProjectTemplates.Helpers;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.RiderFlow.BackendHost
{
  [ShellComponent]
  public class RiderFlowSolutionOpenHelperFactory
  {
    private readonly ILogger myLogger;

    public RiderFlowSolutionOpenHelperFactory(ILogger logger)
    {
      myLogger = logger;
    }
    
    //Copy of RdSolutionOpenHelperFactory
    public ISolutionOpenHelper Create(Lifetime lifetime, RdSolutionOpenStrategy solutionOpenStrategy)
    {
      // Checks run in order and the first matching type wins; the strategy must be non-null, since
      // the fallback calls GetType on it.
      if (solutionOpenStrategy is RdOpenSolution)
        return DefaultSolutionOpenHelper.Instance;
      if (solutionOpenStrategy is RdOpenSolutionAndPostprocess prepare)
        return new PrepareSolutionOpenHelper(prepare);
      if (solutionOpenStrategy is RdOpenSolutionAndCollectProjectModelChanges collect)
        return new CollectProjectModelChangesHelper(lifetime, collect);
      myLogger.Error("Unknown SolutionOpenStrategy '{0}', use defaults", solutionOpenStrategy.GetType().Name);
      return DefaultSolutionOpenHelper.Instance;
    }
  }
}
