// Stand-in for the vendor platform's EmptyList: one shared empty, read-only list per item type.
using System;
using System.Collections;
using System.Collections.Generic;

namespace JetBrains.Util
{
  public sealed class EmptyList<T> : IList<T>, IReadOnlyList<T>
  {
    public static readonly EmptyList<T> Instance = new();

    public static readonly IReadOnlyList<T> Collection = Instance;

    public static readonly IReadOnlyList<T> ReadOnly = Instance;

    private EmptyList()
    {
    }

    public static readonly IEnumerable<T> Enumerable = Instance;

    public static readonly IList<T> InstanceList = Instance;

    public int Count => 0;
    public bool IsReadOnly => true;
    public T this[int index] { get => throw new ArgumentOutOfRangeException(nameof(index)); set => throw new NotSupportedException(); }
    public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)Array.Empty<T>()).GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    public bool Contains(T item) => false;
    public int IndexOf(T item) => -1;
    public void CopyTo(T[] array, int arrayIndex) { }
    public void Add(T item) => throw new NotSupportedException();
    public void Insert(int index, T item) => throw new NotSupportedException();
    public bool Remove(T item) => throw new NotSupportedException();
    public void RemoveAt(int index) => throw new NotSupportedException();
    public void Clear() => throw new NotSupportedException();
  }
}
