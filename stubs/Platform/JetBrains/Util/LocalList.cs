// Stand-in for the vendor platform's LocalList: a list for collecting items locally.
using System.Collections.Generic;

namespace JetBrains.Util
{
  public struct LocalList<T>
  {
    private List<T> myItems;

    public int Count => myItems?.Count ?? 0;

    public void Add(T item) => (myItems ??= new List<T>()).Add(item);

    public IReadOnlyList<T> ReadOnlyList() => myItems ?? (IReadOnlyList<T>)new List<T>();

    public List<T>.Enumerator GetEnumerator() => (myItems ??= new List<T>()).GetEnumerator();
  }
}
