// Stand-in for the vendor platform's FrugalLocalList: a list kept in a local variable, which makes
// its storage only once it holds an item.
using System.Collections;
using System.Collections.Generic;

namespace JetBrains.Util.dataStructures
{
  public struct FrugalLocalList<T> : IEnumerable<T>
  {
    private List<T> myItems;

    public int Count => myItems?.Count ?? 0;

    public void Add(T item) => (myItems ??= new List<T>()).Add(item);

    public void AddRange(ref FrugalLocalList<T> other)
    {
      foreach (var item in other) Add(item);
    }

    public IEnumerator<T> GetEnumerator() => (myItems ?? (IEnumerable<T>)System.Array.Empty<T>()).GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
