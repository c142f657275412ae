/*
 * Tells the primary-thread watchdog to expect stalls while a solution container is being composed.
 * It lifts that expectation when a solution load task, queued for the newly composed container and
 * run after projects load, fires. One SequentialLifetimes holds the current suppression period.
 */
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Environment;
using JetBrains.Application.Environment.Helpers;
using JetBrains.Application.Parts;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks;
using JetBrains.RdBackend.Common.Features.ProjectModel;

namespace JetBrains.Rider.Backend.Features.Diagnostics;

[ShellComponent(Instantiation.ContainerAsyncPrimaryThread)]
public class RiderPrimaryThreadWatchdogStartupSuppressor
{
  public RiderPrimaryThreadWatchdogStartupSuppressor(Lifetime lifetime, RiderSolutionManager solutionManager, RiderPrimaryThreadWatchdog watchdog)
  {
    var lifetimes = new SequentialLifetimes(lifetime);
    solutionManager.SolutionContainerComposed.Change.Advise(lifetime, arg =>
    {
      if (arg.HasNew)
      {
        var container = arg.New;
        if (container != null)
        {
          container.GetComponent<ISolutionLoadTasksScheduler>().EnqueueTask(new SolutionLoadTask("Suppress RiderPrimaryThreadWatchdog", SolutionLoadTaskKinds.Open | SolutionLoadTaskKinds.AfterSolutionProjectsLoaded | SolutionLoadTaskKinds.AfterProjectsBackendLoaded, () =>
          {
            // Only ends the suppression if this container is still the current one, so a task left
            // over from a replaced container cannot end the suppression of a newer one.
            if (container == solutionManager.SolutionContainerComposed.Value)
            {
              lifetimes.TerminateCurrent();
            }
          }));
          return;
        }
      }

      // Any change that does not carry a non-null container, such as a reset to null, opens a new
      // suppression period, and Next ends the previous one.
      if (lifetime.IsAlive)
      {
        watchdog.AddExpectedPrimaryThreadInaccessibilityReason(lifetimes.Next(), "Solution container initialization");
      }
    });
  }
}
