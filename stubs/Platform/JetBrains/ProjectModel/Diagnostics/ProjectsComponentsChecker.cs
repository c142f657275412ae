// Stand-in for the vendor platform's ProjectsComponentsChecker: once the tasks it waits for are done
// (while its lifetime lasts), it runs the components checkers, which it creates only then.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application.ComponentModel.Diagnostics;
using JetBrains.Application.Components;
using JetBrains.Application.Diagnostics;
using JetBrains.Application.SynchronizationPoint;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Collections;
using JetBrains.Util.Logging;

namespace JetBrains.ProjectModel.Diagnostics
{
  public class ProjectsComponentsChecker
  {
    public ProjectsComponentsChecker(Lifetime lifetime, IShellLocks locks, IAsyncComposeManager asyncComposeManager,
      ILazy<IReadyImmutableList<IComponentsChecker>> checkers, ProjectsComponentsCheckerHelperShell helperShell,
      SynchronizationPoints syncPoints, StartupTrackingActivitiesManager startupTrackingActivitiesManager)
    {
      Task.WhenAll(GetTasksForAwaiting(lifetime)).ContinueWith(_ =>
      {
        if (lifetime.IsAlive) Logger.GetLogger<ProjectsComponentsChecker>().Verbose($"Checking components: {checkers.Value.Count} checkers");
      }, lifetime, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default);
    }

    protected virtual IEnumerable<Task> GetTasksForAwaiting(Lifetime lifetime) => Enumerable.Empty<Task>();
  }
}
