// Stand-in for the profiling engine's PresentablePayloads: the payloads of a filter's keys as they
// are shown.
using JetBrains.DotTrace.DataStructures.CallTree;

namespace JetBrains.DotTrace.Features.Filtration.InstantiatedFilters
{
  public sealed class PresentablePayloads<TKey, TPayload> where TPayload : struct, ICallTreePayload<TPayload>
  {
    public PresentablePayloads(PayloadsMap<TKey, TPayload> payloads) { Payloads = payloads; }
    public PayloadsMap<TKey, TPayload> Payloads { get; }
  }
}
