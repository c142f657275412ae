// Stand-in for the vendor platform's data pipes: the plain data controller.
using System;
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.Common.Util.DataPipes
{
  /// <summary>Holds a value; setting a different one tells the subscribers.</summary>
  public class DataController<T> : IAsyncDataController<T>
  {
    private readonly Signal<T> myChanged = new Signal<T>();
    private readonly object myLock = new object();
    private T myValue;

    public DataController() { }

    public DataController(T value)
    {
      myValue = value;
      HasValue = true;
    }

    public bool HasValue { get; private set; }

    public T Value
    {
      get => myValue;
      set
      {
        lock (myLock)
        {
          if (HasValue && EqualityComparer<T>.Default.Equals(myValue, value)) return;
          myValue = value;
          HasValue = true;
        }
        myChanged.Fire(value);
      }
    }

    public void Subscribe(Lifetime lifetime, Action<T> handler)
    {
      myChanged.Advise(lifetime, handler);
      if (HasValue && lifetime.IsAlive) handler(myValue);
    }
  }
}
