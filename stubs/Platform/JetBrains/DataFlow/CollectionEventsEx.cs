// Stand-in for the vendor platform's data-flow collection helpers.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.DataFlow
{
  public static class CollectionEventsEx
  {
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
  }
}
