/*
 * Re-exposes the shell protocol model's AfterCloseSolution event as a simple signal for
 * solution-event consumers, bound to the shell component's lifetime.
 */
using JetBrains.Application;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.SolutionWatchdog;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.ProjectModel
{
  [ShellComponent]
  public class RiderSolutionEventsTracker : ISolutionEventsTracker
  {
    public ISimpleSignal AfterCloseSolution { get; }

    public RiderSolutionEventsTracker(Lifetime lifetime, RdShellModel shellModel)
    {
      AfterCloseSolution = new SimpleSignal(lifetime, "RiderSolutionEventsTracker::AfterCloseSolution");

      // Each protocol event fires the signal once; its payload is discarded.
      shellModel.AfterCloseSolution.Advise(lifetime, _ => AfterCloseSolution.Fire());
    }
  }
}
