/*
 * Creates or fetches the processing scope for each configuration that the protocol solution
 * publishes.
 */
using DPA.Core.Assembler;
using JetBrains.Annotations;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.Threading;
using JetBrains.Util.Concurrency.Threading;

namespace JetBrains.DPA.Protocol.Backend.DpaSolutionScope
{
  [UsedImplicitly]
  public class BackendProtocolSolutionService
  {
    public BackendProtocolSolutionService(
      DpaProtocolSolution solution, IProcessingScopeContainer solutionScope, SequentialScheduler scheduler,
      Lifetime lifetime)
    {
      solution.Configuration.Advise(lifetime, configuration =>
      {
        // Null configurations are ignored; each non-null one starts work on the sequential
        // scheduler for the lifetime, and NoAwait leaves the returned task unawaited.
        if (configuration != null)
          lifetime.StartAsync(scheduler, () => solutionScope.GetOrCreateProcessingScopeImpl(configuration.Value))
            .NoAwait();
      });
    }
  }
}
