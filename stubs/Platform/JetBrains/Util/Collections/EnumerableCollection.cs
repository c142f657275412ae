// Stand-in for the vendor platform's EnumerableCollection: a read-only collection over a sequence
// whose count is known up front.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Util.Collections
{
  public sealed class EnumerableCollection<T> : ICollection<T>, IReadOnlyCollection<T>
  {
    public static readonly EnumerableCollection<T> Empty = new EnumerableCollection<T>(Array.Empty<T>(), 0);

    private readonly IEnumerable<T> myItems;

    public EnumerableCollection(IEnumerable<T> items, int count)
    {
      myItems = items;
      Count = count;
    }

    public int Count { get; }

    public bool IsReadOnly => true;

    public bool Contains(T item) => myItems.Contains(item);

    public void CopyTo(T[] array, int arrayIndex)
    {
      foreach (var item in myItems)
        array[arrayIndex++] = item;
    }

    public IEnumerator<T> GetEnumerator() => myItems.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public void Add(T item) => throw new NotSupportedException("The collection is read-only");

    public void Clear() => throw new NotSupportedException("The collection is read-only");

    public bool Remove(T item) => throw new NotSupportedException("The collection is read-only");
  }
}
