// Stand-in for the vendor platform's collection helpers used by the protocol models.
using System.Collections.Generic;

namespace JetBrains.Collections
{
  public static class CollectionEx
  {
    /// <summary>A hash of the items in order, consistent with SequenceEqual.</summary>
    public static int ContentHashCode<T>(this IEnumerable<T> items)
    {
      unchecked
      {
        var hash = 0;
        foreach (var item in items) hash = hash * 31 + (item?.GetHashCode() ?? 0);
        return hash;
      }
    }
  }
}
