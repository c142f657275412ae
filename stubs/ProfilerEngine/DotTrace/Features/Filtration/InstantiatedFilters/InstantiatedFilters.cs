// Stand-in for the profiling engine's InstantiatedFilters: the filters of an opened snapshot's view.
// The engine's filter pipeline is not here: a snapshot's filters are the ones it is given.
using System.Collections.Generic;

namespace JetBrains.DotTrace.Features.Filtration.InstantiatedFilters
{
  public sealed class InstantiatedFilters
  {
    private readonly IReadOnlyList<System.Action<IInstantiatedFilterVisitor>> myFilters;

    public InstantiatedFilters(IReadOnlyList<System.Action<IInstantiatedFilterVisitor>> filters) { myFilters = filters; }

    public void Visit(IInstantiatedFilterVisitor visitor)
    {
      foreach (var filter in myFilters) filter(visitor);
    }
  }
}
