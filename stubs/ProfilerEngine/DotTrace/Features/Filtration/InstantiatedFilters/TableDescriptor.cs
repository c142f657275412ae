// Stand-in for the profiling engine's descriptor of an enum filter's keys: how they are ordered.
using System.Collections.Generic;

namespace JetBrains.DotTrace.Features.Filtration.InstantiatedFilters
{
  public sealed class TableDescriptor<TKey>
  {
    public TableDescriptor(IComparer<TKey> comparer) { Comparer = comparer; }
    public IComparer<TKey> Comparer { get; }
  }
}
