/*
 * Exposes the collector controller mode to core data-collection code by reading the protocol
 * solution's mode property anew on each access of Mode.
 */
using DPA.Core.DataCollector;
using JetBrains.Annotations;
using JetBrains.DPA.Protocol.Core;

namespace JetBrains.DPA.Protocol.Backend.ControllerScope
{
  [UsedImplicitly]
  public class BackendCollectorControllerMode : ICollectorControllerMode
  {
    private DpaProtocolSolution mySolution;

    public BackendCollectorControllerMode(DpaProtocolSolution solution)
    {
      mySolution = solution;
    }

    public CollectorControllerMode Mode => mySolution.CollectorControllerMode.Value;
  }
}
