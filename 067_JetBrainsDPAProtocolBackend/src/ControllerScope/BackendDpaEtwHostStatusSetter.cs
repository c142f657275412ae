/*
 * Keeps the host-running flag in step between the protocol solution and the ETW host controller,
 * and reports a stopped host back to the protocol as a detach.
 */
using DPA.Core.DataCollector.Etw;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.Threading;
using JetBrains.Util.Concurrency.Threading;

namespace JetBrains.DPA.Protocol.Backend.ControllerScope
{
  [UsedImplicitly]
  public class BackendDpaEtwHostStatusSetter
  {
    public BackendDpaEtwHostStatusSetter(DpaProtocolSolution dpaProtocolSolution,
      IEtwHostController etwHostController, SequentialScheduler scheduler, Lifetime lifetime)
    {
      // Copies values from protocol to controller; both subscriptions end when the lifetime
      // terminates.
      dpaProtocolSolution.HostIsRunning.Advise(lifetime, b => etwHostController.IsHostRunning.Value = b);
      etwHostController.IsHostRunning.Advise(lifetime, isRunning =>
      {
        // Only a false value fires HostDetached; becoming true fires nothing.
        if (!isRunning)
          dpaProtocolSolution.HostDetached.Fire();
      });
    }
  }
}
