// Stand-in for the vendor platform's ViewableSet: a set that reports adds and removes to its
// listeners.
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Lifetimes;

namespace JetBrains.Collections.Viewable
{
  public class ViewableSet<T> : IViewableSet<T>
  {
    private readonly ISet<T> myStorage;
    private readonly Signal<SetEvent<T>> myChange = new Signal<SetEvent<T>>();

    public ViewableSet() : this(new HashSet<T>()) { }

    /// <summary>Calls the handler for each element while it is in the set, with a lifetime that ends when it leaves.</summary>
    public void View(JetBrains.Lifetimes.Lifetime lifetime, System.Action<JetBrains.Lifetimes.Lifetime, T> handler) => ReactiveEx.View(this, lifetime, handler);

    public ViewableSet(ISet<T> storage)
    {
      myStorage = storage;
    }

    public void Advise(Lifetime lifetime, Action<SetEvent<T>> handler)
    {
      if (!lifetime.IsAlive) return;
      myChange.Advise(lifetime, handler);
      foreach (var item in new List<T>(myStorage))
      {
        handler(new SetEvent<T>(AddRemove.Add, item));
      }
    }

    public bool Add(T item)
    {
      if (!myStorage.Add(item)) return false;
      myChange.Fire(new SetEvent<T>(AddRemove.Add, item));
      return true;
    }

    void ICollection<T>.Add(T item) => Add(item);

    public bool Remove(T item)
    {
      if (!myStorage.Remove(item)) return false;
      myChange.Fire(new SetEvent<T>(AddRemove.Remove, item));
      return true;
    }

    public void Clear()
    {
      foreach (var item in new List<T>(myStorage)) Remove(item);
    }

    public bool Contains(T item) => myStorage.Contains(item);
    public void CopyTo(T[] array, int arrayIndex) => myStorage.CopyTo(array, arrayIndex);
    public int Count => myStorage.Count;
    public bool IsReadOnly => false;
    public IEnumerator<T> GetEnumerator() => myStorage.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
