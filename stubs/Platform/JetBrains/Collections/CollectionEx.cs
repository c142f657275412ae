// Stand-in for the vendor platform's CollectionEx: hash codes of a collection's content.
using System.Collections.Generic;

namespace JetBrains.Collections
{
  public static class CollectionEx
  {
    /// <summary>A hash of the items in their order, so that equal sequences hash alike.</summary>
    public static int ContentHashCode<T>(this IEnumerable<T> collection)
    {
      if (collection == null) return 0;
      var hash = 0;
      unchecked
      {
        foreach (var item in collection) hash = hash * 31 + (item == null ? 0 : EqualityComparer<T>.Default.GetHashCode(item));
      }
      return hash;
    }
  }
}
