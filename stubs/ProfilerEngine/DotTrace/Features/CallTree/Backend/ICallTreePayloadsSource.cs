// Stand-in for the profiling engine's ICallTreePayloadsSource: the payloads of a snapshot's call
// tree under the current filters.
using JetBrains.Common.Util.DataPipes;

namespace JetBrains.DotTrace.Features.CallTree.Backend
{
  public interface ICallTreePayloadsSource<TPtr, TPayload>
  {
    IDataProvider<ISubsystemFilteredPayloads<TPtr, TPayload>> PayloadsWithSubsystemFilter { get; }
  }
}
