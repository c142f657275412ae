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

    void ISource<PropertyChangedEventArgs<T>>.Advise(Lifetime lifetime, Action<PropertyChangedEventArgs<T>> handler)
    {
      myChange.Advise(lifetime, handler);
      if (HasValue) handler(new PropertyChangedEventArgs<T>(false, default, true, myValue));
    }
  }
}
