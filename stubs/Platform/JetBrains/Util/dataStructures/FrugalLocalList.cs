// Stand-in for the vendor platform's FrugalLocalList: a list kept in a local variable, which makes
// its storage only once it holds an item.
using System;
using System.Collections;
using System.Collections.Generic;

namespace JetBrains.Util.dataStructures
{
  public struct FrugalLocalList<T> : IEnumerable<T>
  {
    private List<T> myItems;

    public int Count => myItems?.Count ?? 0;

    /// <summary>A list of the one item.</summary>
    public static FrugalLocalList<T> Of(T item)
    {
      var list = new FrugalLocalList<T>();
      list.Add(item);
      return list;
    }

    public void Add(T item) => (myItems ??= new List<T>()).Add(item);

    public void AddRange(ref FrugalLocalList<T> other)
    {
      foreach (var item in other) Add(item);
    }

    public IEnumerator<T> GetEnumerator() => (myItems ?? (IEnumerable<T>)System.Array.Empty<T>()).GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public T this[int index] => myItems[index];

    /// <summary>Keeps the items for which the filter, given the state, answers true.</summary>
    public void Filter<TState>(TState state, Func<TState, T, bool> keep) => myItems?.RemoveAll(item => !keep(state, item));

    public List<T> ToList() => myItems == null ? new List<T>() : new List<T>(myItems);
  }
}
