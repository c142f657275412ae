// Stand-in for the vendor platform's ViewableList: a list that reports adds, updates and removes
// (with their indices) to its listeners.
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Lifetimes;

namespace JetBrains.Collections.Viewable
{
  public class ViewableList<T> : IViewableList<T>
  {
    private readonly List<T> myStorage = new List<T>();
    private readonly Signal<ListEvent<T>> myChange = new Signal<ListEvent<T>>();

    public void Advise(Lifetime lifetime, Action<ListEvent<T>> handler)
    {
      if (!lifetime.IsAlive) return;
      myChange.Advise(lifetime, handler);
      var snapshot = myStorage.ToArray();
      for (var i = 0; i < snapshot.Length; i++)
      {
        handler(new ListEvent<T>(AddUpdateRemove.Add, i, default, snapshot[i]));
      }
    }

    public T this[int index]
    {
      get => myStorage[index];
      set
      {
        var old = myStorage[index];
        if (EqualityComparer<T>.Default.Equals(old, value)) return;
        myStorage[index] = value;
        myChange.Fire(new ListEvent<T>(AddUpdateRemove.Update, index, old, value));
      }
    }

    public void Insert(int index, T item)
    {
      myStorage.Insert(index, item);
      myChange.Fire(new ListEvent<T>(AddUpdateRemove.Add, index, default, item));
    }

    public void RemoveAt(int index)
    {
      var old = myStorage[index];
      myStorage.RemoveAt(index);
      myChange.Fire(new ListEvent<T>(AddUpdateRemove.Remove, index, old, default));
    }

    public void Add(T item) => Insert(myStorage.Count, item);

    public bool Remove(T item)
    {
      var index = myStorage.IndexOf(item);
      if (index < 0) return false;
      RemoveAt(index);
      return true;
    }

    public void Clear()
    {
      for (var i = myStorage.Count - 1; i >= 0; i--) RemoveAt(i);
    }

    public int IndexOf(T item) => myStorage.IndexOf(item);
    public bool Contains(T item) => myStorage.Contains(item);
    public void CopyTo(T[] array, int arrayIndex) => myStorage.CopyTo(array, arrayIndex);
    public int Count => myStorage.Count;
    public bool IsReadOnly => false;
    public IEnumerator<T> GetEnumerator() => myStorage.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
