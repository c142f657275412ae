// Stand-in for the vendor platform's Signal: calls each handler whose lifetime is alive.
using System;
using System.Collections.Generic;
using JetBrains.Lifetimes;

namespace JetBrains.Collections.Viewable
{
  public class Signal<T> : ISignal<T>
  {
    private readonly object myLock = new object();
    private Action<T>[] myListeners = Array.Empty<Action<T>>();

    public Signal() { }

    /// <summary>A signal named for diagnostics; the lifetime is the one it is used for.</summary>
    public Signal(string id) { }

    public Signal(Lifetime lifetime, string id) { }

    public bool HasListeners => myListeners.Length > 0;

    public virtual void Fire(T value)
    {
      foreach (var listener in myListeners)
      {
        listener(value);
      }
    }

    public void Advise(Lifetime lifetime, Action<T> handler)
    {
      if (!lifetime.IsAlive) return;
      // Each subscription gets its own delegate so that removing it removes exactly this one.
      Action<T> subscription = value => handler(value);
      lock (myLock)
      {
        var list = new List<Action<T>>(myListeners) { subscription };
        myListeners = list.ToArray();
      }
      lifetime.OnTermination(() =>
      {
        lock (myLock)
        {
          var list = new List<Action<T>>(myListeners);
          list.Remove(subscription);
          myListeners = list.ToArray();
        }
      });
    }
  }
}
