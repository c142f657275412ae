// Stand-in for the vendor platform's extension methods of viewable collections: items that stay
// while a lifetime lasts (a map's entries: ReactiveEx).
using JetBrains.Lifetimes;

namespace JetBrains.Collections.Viewable
{
  public static class ViewableCollectionsEx
  {
    /// <summary>Adds the item until the lifetime ends.</summary>
    public static void Add<T>(this IViewableSet<T> set, Lifetime lifetime, T item) =>
      lifetime.Bracket(() => set.Add(item), () => set.Remove(item));
  }
}
