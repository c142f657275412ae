// Stand-in for the vendor platform's data-flow Property.
using System;
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.DataFlow
{
  public class Property<T> : IProperty<T>, ISource<PropertyChangedEventArgs<T>>
  {
    private readonly Signal<PropertyChangedEventArgs<T>> myChange = new Signal<PropertyChangedEventArgs<T>>();
    private T myValue;

    public Property(string id) { Id = id; }

    public Property(Lifetime lifetime, string id) : this(id) { }

    public Property(string id, T value) : this(id) { Value = value; }

    public Property(Lifetime lifetime, string id, T value) : this(id, value) { }

    /// <summary>Calls the handler with the value (now, when it has one, and after each change), with a lifetime that ends at the next change.</summary>
    public void ForEachValue(Lifetime lifetime, Action<Lifetime, T> handler) => PropertyChangeEx.ForEachValue(this, lifetime, handler);

    public string Id { get; }
    public bool HasValue { get; private set; }
    public ISource<PropertyChangedEventArgs<T>> Change => this;

    public T Value
    {
      get => myValue;
      set
      {
        if (HasValue && EqualityComparer<T>.Default.Equals(myValue, value)) return;
        var args = new PropertyChangedEventArgs<T>(HasValue, myValue, true, value);
        myValue = value;
        HasValue = true;
        myChange.Fire(args);
      }
    }

    /// <summary>Sets the value; the cookie names the change for the property's subscribers.</summary>
    public void SetValue(T value, object cookie) => Value = value;

    /// <summary>Sets the value; false when it was that value already.</summary>
    public bool SetValue(T value)
    {
      if (HasValue && System.Collections.Generic.EqualityComparer<T>.Default.Equals(Value, value)) return false;
      Value = value;
      return true;
    }

    void ISource<PropertyChangedEventArgs<T>>.Advise(Lifetime lifetime, Action<PropertyChangedEventArgs<T>> handler)
    {
      myChange.Advise(lifetime, handler);
      if (HasValue) handler(new PropertyChangedEventArgs<T>(false, default, true, myValue));
    }
  }
}
