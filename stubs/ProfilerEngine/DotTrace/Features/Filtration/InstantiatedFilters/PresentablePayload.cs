// Stand-in for the profiling engine's PresentablePayload: a filter's payload as it is shown.
using JetBrains.DotTrace.DataStructures.CallTree;

namespace JetBrains.DotTrace.Features.Filtration.InstantiatedFilters
{
  public sealed class PresentablePayload<TPayload> where TPayload : struct, ICallTreePayload<TPayload>
  {
    public PresentablePayload(TPayload payload) { Payload = payload; }
    public TPayload Payload { get; }
  }
}
