// Stand-in for the vendor platform's data-flow collections: the events of a collection, shared by
// the list and the dictionary.
using System;
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.DataFlow
{
  public abstract class CollectionEventsBase<T> : ISource<AddRemoveEventArgs<T>>
  {
    private readonly Signal<AddRemoveEventArgs<T>> mySignal = new Signal<AddRemoveEventArgs<T>>();

    protected CollectionEventsBase(string id) { Id = id; }

    public string Id { get; }
    protected object SyncRoot { get; } = new object();
    protected abstract IEnumerable<T> Snapshot();

    public void Advise(Lifetime lifetime, Action<AddRemoveEventArgs<T>> handler)
    {
      List<T> existing;
      lock (SyncRoot)
      {
        existing = new List<T>(Snapshot());
        mySignal.Advise(lifetime, handler);
      }
      foreach (var item in existing)
        if (lifetime.IsAlive) handler(new AddRemoveEventArgs<T>(AddRemove.Add, item, true));
    }

    protected void Fire(AddRemove action, T value) => mySignal.Fire(new AddRemoveEventArgs<T>(action, value));
  }
}
