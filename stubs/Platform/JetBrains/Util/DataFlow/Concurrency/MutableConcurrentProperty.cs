// Stand-in for the vendor platform's MutableConcurrentProperty: a concurrent property whose value
// is changed by atomic updates. Watchers see the values in the order the updates made them.
using System;
using System.Collections.Generic;
using JetBrains.Lifetimes;

namespace JetBrains.Util.DataFlow.Concurrency
{
  public class MutableConcurrentProperty<T> : IConcurrentProperty<T>
  {
    private readonly object myLock = new object();
    private readonly List<Action<T>> myHandlers = new List<Action<T>>();
    private T myValue;

    public MutableConcurrentProperty(T value) { myValue = value; }

    public T Value
    {
      get { lock (myLock) return myValue; }
      set => Update(_ => value);
    }

    public void Update(Func<T, T> update)
    {
      lock (myLock)
      {
        myValue = update(myValue);
        foreach (var handler in myHandlers.ToArray()) handler(myValue);
      }
    }

    public void View(Lifetime lifetime, Action<T> handler)
    {
      lock (myLock)
      {
        if (!lifetime.IsAlive) return;
        myHandlers.Add(handler);
        lifetime.OnTermination(() => { lock (myLock) myHandlers.Remove(handler); });
        handler(myValue);
      }
    }
  }
}
