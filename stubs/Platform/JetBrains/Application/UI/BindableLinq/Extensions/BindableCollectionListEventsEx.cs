// Stand-in for the vendor platform's bindable collections as data-flow lists: a list that holds a
// collection's items and follows its changes while a lifetime lasts.
using System.Collections.Specialized;
using JetBrains.Application.UI.BindableLinq.Interfaces;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.BindableLinq.Extensions
{
  public static class BindableCollectionListEventsEx
  {
    public static IListEvents<T> AsListEvents<T>(this IBindableCollection<T> collection, Lifetime lifetime)
    {
      var list = new ListEvents<T>(lifetime, "Bindable", collection, false);
      NotifyCollectionChangedEventHandler changed = (_, _) =>
      {
        list.Clear();
        list.AddRange(collection);
      };
      lifetime.Bracket(() => collection.CollectionChanged += changed, () => collection.CollectionChanged -= changed);
      return list;
    }
  }
}
