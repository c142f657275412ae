/*
 * Handles the shell model's RefreshToolsets request by refreshing the application runtime, the
 * open solution's toolset and the platform manager.
 */
using JetBrains.Application;
using JetBrains.Core;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Platforms;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.Toolset;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Toolset
{
  [ShellComponent]
  public class GlobalToolsetChangeListener
  {
    private readonly ILogger myLogger;
    private readonly RiderSolutionManager mySolutionManager;
    private readonly RiderApplicationRuntime myApplicationRuntime;
    private readonly IPlatformManager myPlatformManager;

    public GlobalToolsetChangeListener(ILogger logger, RiderSolutionManager solutionManager,
      RiderApplicationRuntime applicationRuntime, IPlatformManager platformManager, RdShellModel model)
    {
      myLogger = logger;
      mySolutionManager = solutionManager;
      myApplicationRuntime = applicationRuntime;
      myPlatformManager = platformManager;

      // Set registers OnRefreshRequested as the handler for the RefreshToolsets call. Unit is both
      // argument and result, so the call carries no data.
      model.RefreshToolsets.Set(OnRefreshRequested);
    }

    private Unit OnRefreshRequested(Unit a)
    {
      myLogger.Info("Refresh toolsets...");
      
      myApplicationRuntime.Refresh.Fire(Unit.Instance);
      
      // With no solution open, only the application-wide runtime and the platform manager are
      // refreshed.
      if (mySolutionManager.CurrentSolution != null)
      {
        var solutionToolset = mySolutionManager.CurrentSolution.GetComponent<ISolutionToolset>();
        solutionToolset.Refresh();
      }
      // Invalidate runs last, after both the runtime and any solution toolset have been refreshed.
      myPlatformManager.Invalidate();
      return Unit.Instance;
    }
  }
}
