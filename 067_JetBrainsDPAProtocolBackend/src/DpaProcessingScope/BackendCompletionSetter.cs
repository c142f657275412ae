/*
 * Mirrors the core completion source's launched process ids into a local event list that
 * protocol-side code can read but not change.
 */
using DPA.Core.Model.Id;
using DPA.Core.Processing;
using JetBrains.Annotations;
using JetBrains.DataFlow;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;

namespace JetBrains.DPA.Protocol.Backend.DpaProcessingScope
{
  [UsedImplicitly]
  public class BackendCompletionSetter
  {
    public BackendCompletionSetter(ICompletionSource completionSource, ProtocolPersistence protocolPersistence,
      Lifetime lifetime)
    {
      LaunchedProcesses = new ListEvents<StringId>("BackendCompletionSetter.LaunchedProcesses", false);
      // The cast gives FlowInto the writable view it needs, while the public property stays
      // read-only to callers.
      completionSource.LaunchedProcesses.FlowInto(lifetime, (ICollectionEvents<StringId>) LaunchedProcesses,
        protocolPersistence.PersistString);
    }

    public IReadonlyCollectionEvents<StringId> LaunchedProcesses { get; }
  }
}
