// Stand-in for the vendor platform's data-flow helpers of bindable collections: a collection's changes as a signal of its items.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.BindableLinq.DataFlow
{
  public static class BindableCollectionDataFlowEx
  {
    public static ISignal<IReadOnlyList<T>> ToSignal<T>(this ObservableCollection<T> collection, Lifetime lifetime)
    {
      var signal = new Signal<IReadOnlyList<T>>();
      NotifyCollectionChangedEventHandler handler = (_, _) => signal.Fire(collection.ToList());
      collection.CollectionChanged += handler;
      lifetime.OnTermination(() => collection.CollectionChanged -= handler);
      return signal;
    }

    public static ISignal<IReadOnlyList<T>> ToSignal<T>(this JetBrains.Application.UI.BindableLinq.Interfaces.IBindableView<T> collection, Lifetime lifetime)
    {
      var signal = new Signal<IReadOnlyList<T>>();
      NotifyCollectionChangedEventHandler handler = (_, _) => signal.Fire(collection.ToList());
      collection.CollectionChanged += handler;
      lifetime.OnTermination(() => collection.CollectionChanged -= handler);
      return signal;
    }
  }
}
