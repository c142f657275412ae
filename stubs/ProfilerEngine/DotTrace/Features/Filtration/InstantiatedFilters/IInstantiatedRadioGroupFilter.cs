// Stand-in for the profiling engine's IInstantiatedRadioGroupFilter: a filter of which one key of a
// group is chosen.
using JetBrains.DotTrace.DataStructures.CallTree;

namespace JetBrains.DotTrace.Features.Filtration.InstantiatedFilters
{
  public interface IInstantiatedRadioGroupFilter<TKey, TPayload> : IInstantiatedFilter where TPayload : struct, ICallTreePayload<TPayload>
  {
  }
}
