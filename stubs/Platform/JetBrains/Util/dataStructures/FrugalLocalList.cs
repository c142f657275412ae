// Stand-in for the vendor platform's FrugalLocalList: a small list kept in a field, which keeps the
// items that a filter lets through.
using System;
using System.Collections.Generic;

namespace JetBrains.Util.dataStructures
{
  public struct FrugalLocalList<T>
  {
    private List<T> myItems;

    public int Count => myItems?.Count ?? 0;
    public T this[int index] => myItems[index];

    public void Add(T item) => (myItems ??= new List<T>()).Add(item);

    /// <summary>Keeps the items for which the filter, given the state, answers true.</summary>
    public void Filter<TState>(TState state, Func<TState, T, bool> keep) => myItems?.RemoveAll(item => !keep(state, item));

    public List<T> ToList() => myItems == null ? new List<T>() : new List<T>(myItems);
  }
}
