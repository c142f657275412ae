// Stand-in for the vendor platform's ViewableProperty: fires its change only when the value
// really changes.
using System;
using System.Collections.Generic;
using JetBrains.Lifetimes;

namespace JetBrains.Collections.Viewable
{
  public class ViewableProperty<T> : IViewableProperty<T>
  {
    private readonly Signal<T> myChange = new Signal<T>();
    private T myValue;

    public ViewableProperty() { }

    public ViewableProperty(T value)
    {
      myValue = value;
      HasValue = true;
    }

    public bool HasValue { get; private set; }
    public ISource<T> Change => myChange;

    public T Value
    {
      get => myValue;
      set
      {
        if (HasValue && EqualityComparer<T>.Default.Equals(myValue, value)) return;
        myValue = value;
        HasValue = true;
        myChange.Fire(value);
      }
    }

    public void Advise(Lifetime lifetime, Action<T> handler)
    {
      if (!lifetime.IsAlive) return;
      myChange.Advise(lifetime, handler);
      if (HasValue) handler(myValue);
    }

    public override string ToString() => HasValue ? $"{myValue}" : "<no value>";
  }
}
