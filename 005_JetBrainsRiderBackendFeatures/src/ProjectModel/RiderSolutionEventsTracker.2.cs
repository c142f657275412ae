/*
 * Relays the frontend shell model's AfterCloseSolution protocol signal to a local signal. Both the
 * signal and the subscription are bound to the component lifetime, so forwarding stops when that
 * lifetime ends.
 */
using JetBrains.Application;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.ProjectModel.SolutionWatchdog;
using JetBrains.Rider.Backend.Features.WindowActivation;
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
      shellModel.AfterCloseSolution.Advise(lifetime, _ => AfterCloseSolution.Fire());
    }
  }
}
