// Stand-in for the profiling engine's selected keys of an enum filter: the keys the user chose, as a
// pipe too; a change is made as a whole.
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Common.Util.DataPipes;

namespace JetBrains.DotTrace.Features.Filtration.InstantiatedFilters
{
  public sealed class SelectedKeys<TKey> : IEnumerable<TKey>
  {
    private readonly IDataController<IReadOnlyCollection<TKey>> myProvider = DataProviders.Create<IReadOnlyCollection<TKey>>(new List<TKey>());

    public IDataProvider<IReadOnlyCollection<TKey>> Provider => myProvider;

    public void With(Action<List<TKey>> change)
    {
      var keys = new List<TKey>(myProvider.Value);
      change(keys);
      myProvider.Value = keys;
    }

    public IEnumerator<TKey> GetEnumerator() => myProvider.Value.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
