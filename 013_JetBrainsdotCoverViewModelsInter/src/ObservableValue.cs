/*
 * Wraps a single value and raises PropertyChanged for "Value" whenever the setter stores a
 * different value, so bindings can observe it. ValidatedValue builds on this notification path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using JetBrains;

namespace JetBrains.dotCover.ViewModels.Interface
{
  public class ObservableValue<T> : INotifyPropertyChanged
  {
    private T currentValue;

    public T Value
    {
      get
      {
        return this.currentValue;
      }
      set
      {
        // Values equal under the default comparer are ignored, so no event fires. For example,
        // setting 5 over a stored 5 leaves the value alone and stays silent.
        if (EqualityComparer<T>.Default.Equals(this.currentValue, value))
          return;
        this.currentValue = value;
        this.OnPropertyChanged("Value");
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(string propertyName)
    {
      // The handler is copied to a local so that a handler removed between the null check and the
      // call cannot cause a null invocation.
      PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
      if (propertyChanged == null)
        return;
      propertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
