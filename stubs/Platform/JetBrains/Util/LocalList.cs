// Stand-in for the vendor platform's LocalList: a list built locally and handed on.
using System.Collections.Generic;

namespace JetBrains.Util
{
  public struct LocalList<T>
  {
    private List<T> myList;

    public void Add(T item) => (myList ??= new List<T>()).Add(item);
    public void AddRange(IEnumerable<T> items) => (myList ??= new List<T>()).AddRange(items);
    public int Count => myList?.Count ?? 0;
    public T Single() => System.Linq.Enumerable.Single(ResultingList());
    public IList<T> ResultingList() => myList ?? new List<T>();
    public T[] ToArray() => myList?.ToArray() ?? System.Array.Empty<T>();
    public void Reverse() => myList?.Reverse();
    public IReadOnlyList<T> ReadOnlyList() => myList ?? (IReadOnlyList<T>)new List<T>();
    public List<T>.Enumerator GetEnumerator() => (myList ??= new List<T>()).GetEnumerator();
  }
}
