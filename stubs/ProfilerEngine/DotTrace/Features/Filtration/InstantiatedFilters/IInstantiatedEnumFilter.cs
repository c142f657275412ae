// Stand-in for the profiling engine's IInstantiatedEnumFilter: a filter by a set of keys (threads,
// subsystems, types), with each key's payload.
using System.Collections.Generic;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DotTrace.DataStructures.CallTree;

namespace JetBrains.DotTrace.Features.Filtration.InstantiatedFilters
{
  public interface IInstantiatedEnumFilter<TKey, TPayload> : IInstantiatedFilter where TPayload : struct, ICallTreePayload<TPayload>
  {
    IDataProvider<PresentablePayloads<TKey, TPayload>> Payloads { get; }
    SelectedKeys<TKey> SelectedKeys { get; }
    IDataProvider<IEnumerable<TKey>> AllKeys { get; }
    TableDescriptor<TKey> TableDescriptor { get; }
  }
}
