// Stand-in for the profiling engine's PayloadsMap: the payload of each key of a filter.
using System;
using JetBrains.DotTrace.DataStructures.CallTree;

namespace JetBrains.DotTrace.Features.Filtration.InstantiatedFilters
{
  public sealed class PayloadsMap<TKey, TPayload> where TPayload : struct, ICallTreePayload<TPayload>
  {
    public PayloadsMap(Func<TKey, TPayload> getPayload) { GetPayload = getPayload; }
    public Func<TKey, TPayload> GetPayload { get; }
  }
}
