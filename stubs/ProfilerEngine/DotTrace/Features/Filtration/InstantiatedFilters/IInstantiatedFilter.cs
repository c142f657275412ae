// Stand-in for the profiling engine's IInstantiatedFilter: a filter of an opened snapshot's view,
// with its identity, its place among the filters and the values it lets through.
using System.Collections.Generic;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DotTrace.DataStructures.Filters;

namespace JetBrains.DotTrace.Features.Filtration.InstantiatedFilters
{
  public interface IInstantiatedFilter
  {
    FilterId Id { get; }
    FilterId ParentFilterId { get; }
    object ExpanderKey { get; }
    IDataProvider<IEnumerable<FilteredValue>> FilteredValues { get; }
  }
}
