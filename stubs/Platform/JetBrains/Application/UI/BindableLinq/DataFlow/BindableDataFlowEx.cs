// Stand-in for the vendor platform's data-flow helpers of bindable values: following a value, and a
// data-flow property bound to it both ways, while a lifetime lasts.
using System;
using System.ComponentModel;
using System.Collections.Generic;
using JetBrains.Application.UI.BindableLinq.Interfaces;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.BindableLinq.DataFlow
{
  public static class BindableDataFlowEx
  {
    /// <summary>Calls the handler with the value now, then with each new value while the lifetime lasts.</summary>
    public static void Advise<T>(this IBindable<T> bindable, Lifetime lifetime, Action<T> handler)
    {
      PropertyChangedEventHandler changed = (_, _) => handler(bindable.Value);
      lifetime.Bracket(() => bindable.PropertyChanged += changed, () => bindable.PropertyChanged -= changed);
      handler(bindable.Value);
    }

    /// <summary>A property that holds the bindable's value and gives it each value set, while the lifetime lasts.</summary>
    public static IProperty<T> ToProperty<T>(this IBindable<T> bindable, Lifetime lifetime)
    {
      var property = new Property<T>(lifetime, "Bindable", bindable.Value);
      bindable.Advise(lifetime, value => property.Value = value);
      property.Change.Advise(lifetime, args =>
      {
        if (args.HasNew && !EqualityComparer<T>.Default.Equals(bindable.Value, args.New)) bindable.Value = args.New;
      });
      return property;
    }
  }
}
