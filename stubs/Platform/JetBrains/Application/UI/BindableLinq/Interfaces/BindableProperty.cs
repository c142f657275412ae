// Stand-in for the vendor platform's BindableProperty: a bindable value held in a field, which tells
// of each change of it.
using System.Collections.Generic;
using System.ComponentModel;

namespace JetBrains.Application.UI.BindableLinq.Interfaces
{
  public class BindableProperty<T> : IBindable<T>
  {
    private T myValue;

    public BindableProperty(T value) { myValue = value; }

    public event PropertyChangedEventHandler PropertyChanged;

    public T Value
    {
      get => myValue;
      set
      {
        if (EqualityComparer<T>.Default.Equals(myValue, value)) return;
        myValue = value;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
      }
    }
  }
}
