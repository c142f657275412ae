// Stand-in for the vendor platform's OrderedHashSet: a list of distinct items, in the order added.
using System.Collections;
using System.Collections.Generic;

namespace JetBrains.Util
{
  public class OrderedHashSet<T> : IList<T>
  {
    private readonly List<T> myList = new List<T>();
    private readonly HashSet<T> mySet = new HashSet<T>();

    public T this[int index]
    {
      get => myList[index];
      set
      {
        mySet.Remove(myList[index]);
        myList[index] = value;
        mySet.Add(value);
      }
    }

    public int Count => myList.Count;
    public bool IsReadOnly => false;

    public void Add(T item) => Insert(myList.Count, item);

    public void Insert(int index, T item)
    {
      if (mySet.Add(item)) myList.Insert(index, item);
    }

    public bool Remove(T item) => mySet.Remove(item) && myList.Remove(item);

    public void RemoveAt(int index)
    {
      mySet.Remove(myList[index]);
      myList.RemoveAt(index);
    }

    public void Clear()
    {
      myList.Clear();
      mySet.Clear();
    }

    public bool Contains(T item) => mySet.Contains(item);
    public int IndexOf(T item) => mySet.Contains(item) ? myList.IndexOf(item) : -1;
    public void CopyTo(T[] array, int arrayIndex) => myList.CopyTo(array, arrayIndex);
    public IEnumerator<T> GetEnumerator() => myList.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
