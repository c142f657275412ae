/*
 * Shell-level components checker that keeps the base project checks and adds a fixed three-second
 * wait to the tasks awaited before those checks proceed.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.ComponentModel.Diagnostics;
using JetBrains.Application.Diagnostics;
using JetBrains.Application.Parts;
using JetBrains.Application.SynchronizationPoint;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.Diagnostics;
using JetBrains.Util;
using JetBrains.Util.Collections;

namespace JetBrains.Rider.Backend.Features.Diagnostics
{
    [ShellComponent(Instantiation.DemandAnyThreadSafe)]
    public class RiderComponentsChecker : ProjectsComponentsChecker
    {
      public RiderComponentsChecker(Lifetime lifetime, IShellLocks locks, IAsyncComposeManager asyncComposeManager,
        ILazy<IReadyImmutableList<IComponentsChecker>> checkers, ProjectsComponentsCheckerHelperShell helperShell,
        SynchronizationPoints syncPoints, StartupTrackingActivitiesManager startupTrackingActivitiesManager) :
        base(lifetime, locks, asyncComposeManager, checkers, helperShell, syncPoints, startupTrackingActivitiesManager)
      {
      }

      protected override IEnumerable<Task> GetTasksForAwaiting(Lifetime lifetime)
      {
        // The base set of tasks is kept unchanged, and the extra delay is only appended to it.
        var normalTasks = base.GetTasksForAwaiting(lifetime);
        // The delay is tied to the lifetime, so it is canceled if the lifetime ends before the
        // three seconds pass.
        return normalTasks.Concat(Task.Delay(3000, lifetime));
      }
    }
}
