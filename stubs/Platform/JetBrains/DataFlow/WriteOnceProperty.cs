// Stand-in for the vendor platform's WriteOnceProperty: a property whose value is set once.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.DataFlow
{
  public class WriteOnceProperty<T>
  {
    private readonly ViewableProperty<T> myProperty = new ViewableProperty<T>();
    private readonly object myLock = new object();

    public bool HasValue => myProperty.HasValue;
    public T Value => myProperty.Value;

    /// <summary>Sets the value unless one is set already; whether it did.</summary>
    public bool SetIfEmpty(T value)
    {
      lock (myLock)
      {
        if (myProperty.HasValue) return false;
        myProperty.Value = value;
      }
      return true;
    }

    public void Advise(Lifetime lifetime, Action<T> handler) => myProperty.Advise(lifetime, handler);
  }
}
