using DPA.Core.DataCollector.Etw;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;

namespace JetBrains.DPA.Ide.Core.FrontendControllerScope
{
  /// <summary>
  /// In the ETW mode, tells the backend whether the ETW collector's host runs (it runs beside the IDE),
  /// and starts the host when the backend asks.
  /// </summary>
  public class FrontendEtwHostController
  {
    public FrontendEtwHostController(IEtwHostController hostController, IDpaProtocolRoot root, DpaProtocolSolution solution,
      DpaBackendProtocolScheduler scheduler, Lifetime lifetime)
    {
      hostController.IsHostRunning.Advise(lifetime, isRunning => scheduler.Queue(() => solution.HostIsRunning.Value = isRunning));
      root.RunEtwService.Advise(lifetime, _ => hostController.RunEtwHost());
    }
  }
}
