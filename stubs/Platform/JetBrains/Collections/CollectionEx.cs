// Stand-in for the vendor platform's CollectionEx: collection helpers the generated models use.
using System.Collections.Generic;

namespace JetBrains.Collections
{
  public static class CollectionEx
  {
    /// <summary>A hash of the items in order, agreeing with an item-by-item equality.</summary>
    public static int ContentHashCode<T>(this IEnumerable<T> items)
    {
      if (items == null) return 0;
      unchecked
      {
        var hash = 0;
        foreach (var item in items) hash = hash * 31 + (item == null ? 0 : EqualityComparer<T>.Default.GetHashCode(item));
        return hash;
      }
    }
  }
}
