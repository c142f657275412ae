// Stand-in for the profiling engine's EnumFilterModelBuilder: the keys an enum filter shows, the
// selected ones and those with the largest payloads first, at most the given count.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DotTrace.DataStructures.CallTree;
using JetBrains.DotTrace.Features.Filtration.InstantiatedFilters;

namespace JetBrains.DotTrace.Features.Filtration
{
  public static class EnumFilterModelBuilder
  {
    public static IDataProvider<IEnumerable<TKey>> TopKeysAndSelected<TKey>(IDataProvider<PayloadsMap<TKey, LongPayload>> payloads,
      IDataProvider<IReadOnlyCollection<TKey>> selectedKeys, IDataProvider<IEnumerable<TKey>> allKeys, IComparer<TKey> comparer, int count, bool includeSelected) =>
      CombineEx.Combine(CombineEx.Combine(payloads, selectedKeys), allKeys).Transform(state =>
      {
        var (map, selected) = (state.First.First, state.First.Second);
        var top = state.Second.OrderByDescending(key => map?.GetPayload(key).Payload ?? 0L).ThenBy(key => key, comparer).Take(count);
        return (includeSelected ? selected.Concat(top).Distinct() : top).ToList().AsEnumerable();
      });
  }
}
