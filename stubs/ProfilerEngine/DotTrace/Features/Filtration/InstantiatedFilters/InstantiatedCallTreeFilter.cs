// Stand-in for the profiling engine's InstantiatedCallTreeFilter: a filter by a subtree of the call
// tree. The engine's call trees are not here; no such filter is made.
using System.Collections.Generic;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DotTrace.DataStructures.CallTree;
using JetBrains.DotTrace.DataStructures.Filters;

namespace JetBrains.DotTrace.Features.Filtration.InstantiatedFilters
{
  public abstract class InstantiatedCallTreeFilter<TPayload> : IInstantiatedFilter where TPayload : struct, ICallTreePayload<TPayload>
  {
    public abstract FilterId Id { get; }
    public abstract FilterId ParentFilterId { get; }
    public abstract object ExpanderKey { get; }
    public abstract IDataProvider<IEnumerable<FilteredValue>> FilteredValues { get; }
  }
}
