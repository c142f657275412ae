// Stand-in for the vendor platform's lifetime-bound collection helpers.
using System.Collections.Generic;

namespace JetBrains.Lifetimes
{
  public static class LifetimedCollectionEx
  {
    /// <summary>Adds the item for as long as the lifetime lasts.</summary>
    public static void AddLifetimed<T>(this ICollection<T> collection, Lifetime lifetime, T item) =>
      lifetime.Bracket(() => collection.Add(item), () => collection.Remove(item));
  }
}
