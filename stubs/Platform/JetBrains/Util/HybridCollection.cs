// Stand-in for the vendor platform's HybridCollection: a small list with its only item at hand.
using System.Collections;
using System.Collections.Generic;

namespace JetBrains.Util
{
  public sealed class HybridCollection<T> : IList<T>, IReadOnlyList<T>
  {
    private readonly List<T> myItems;

    public HybridCollection(IEnumerable<T> items) { myItems = new List<T>(items); }

    /// <summary>The only item; the default when the collection holds none or more than one.</summary>
    public T SingleItem => myItems.Count == 1 ? myItems[0] : default;

    public T this[int index] { get => myItems[index]; set => myItems[index] = value; }
    public int Count => myItems.Count;
    public bool IsEmpty => myItems.Count == 0;
    public bool IsReadOnly => false;
    public void Add(T item) => myItems.Add(item);
    public void Clear() => myItems.Clear();
    public bool Contains(T item) => myItems.Contains(item);
    public void CopyTo(T[] array, int arrayIndex) => myItems.CopyTo(array, arrayIndex);
    public int IndexOf(T item) => myItems.IndexOf(item);
    public void Insert(int index, T item) => myItems.Insert(index, item);
    public bool Remove(T item) => myItems.Remove(item);
    public void RemoveAt(int index) => myItems.RemoveAt(index);
    public IEnumerator<T> GetEnumerator() => myItems.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
