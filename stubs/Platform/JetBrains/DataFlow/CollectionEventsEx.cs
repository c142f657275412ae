// Stand-in for the vendor platform's data-flow collection helpers.
using System;
using System.Collections.Generic;
using JetBrains.Lifetimes;

namespace JetBrains.DataFlow
{
  public static class CollectionEventsEx
  {
    /// <summary>Adds the pair for as long as the lifetime lasts.</summary>
    public static void AddLifetimed<TKey, TValue>(this IDictionaryEvents<TKey, TValue> dictionary, Lifetime lifetime, TKey key, TValue value) =>
      lifetime.Bracket(() => dictionary.Add(key, value), () => dictionary.Remove(key));

    /// <summary>The value for the key, or the default when there is none.</summary>
    public static TValue GetValueSafe<TKey, TValue>(this IDictionaryEvents<TKey, TValue> dictionary, TKey key) =>
      key != null && dictionary.TryGetValue(key, out var value) ? value : default;

    /// <summary>Keeps the target holding the source's items mapped through the function, while the lifetime lasts.</summary>
    public static void FlowInto<TSource, TTarget>(this IReadonlyCollectionEvents<TSource> source, Lifetime lifetime,
      ICollectionEvents<TTarget> target, Func<TSource, TTarget> map)
    {
      source.AddRemove.Advise(lifetime, args =>
      {
        if (args.IsAdding) target.Add(map(args.Value));
        else target.Remove(map(args.Value));
      });
    }

    /// <summary>Calls the handler for each item, now and as it comes, with a lifetime that ends when the item is removed; the handler may run on any thread.</summary>
    public static void ForEachItemFreeThreaded<T>(this IReadonlyCollectionEvents<T> source, Lifetime lifetime, Action<Lifetime, T> handler)
    {
      var items = new Dictionary<T, LifetimeDefinition>();
      source.AddRemove.Advise(lifetime, args =>
      {
        LifetimeDefinition item;
        lock (items)
        {
          if (args.IsAdding) items[args.Value] = item = lifetime.CreateNested();
          else items.Remove(args.Value, out item);
        }
        if (item == null) return;
        if (args.IsAdding) handler(item.Lifetime, args.Value);
        else item.Terminate();
      });
    }
  
    /// <summary>Calls the handler for each item, now and as it comes, with a lifetime that ends when that item (the same one, where several are equal) is removed.</summary>
    public static void ForEachItem<T>(this IReadonlyCollectionEvents<T> source, Lifetime lifetime, Action<Lifetime, T> handler)
    {
      var items = new List<KeyValuePair<T, LifetimeDefinition>>();
      source.AddRemove.Advise(lifetime, args =>
      {
        if (args.IsAdding)
        {
          var item = lifetime.CreateNested();
          items.Add(new KeyValuePair<T, LifetimeDefinition>(args.Value, item));
          handler(item.Lifetime, args.Value);
          return;
        }
        var index = items.FindIndex(pair => EqualityComparer<T>.Default.Equals(pair.Key, args.Value));
        if (index < 0) return;
        var removed = items[index].Value;
        items.RemoveAt(index);
        removed.Terminate();
      });
    }

    /// <summary>The handler is told of each item added (those already there first).</summary>
    public static void Advise_Add<T>(this JetBrains.Collections.Viewable.ISource<AddRemoveEventArgs<T>> source, Lifetime lifetime, Action<AddRemoveEventArgs<T>> handler) =>
      source.Advise(lifetime, args => { if (args.IsAdding) handler(args); });

    /// <summary>The handler is told of the additions and removals from now on, not of the items already there.</summary>
    public static void Advise_NoAcknowledgement<T>(this JetBrains.Collections.Viewable.ISource<AddRemoveEventArgs<T>> source, Lifetime lifetime, Action<AddRemoveEventArgs<T>> handler)
    {
      var acknowledged = false;
      source.Advise(lifetime, args => { if (acknowledged) handler(args); });
      acknowledged = true;
    }
}
}
