// Stand-in for the vendor platform's ArrayUtil: array helpers.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Util
{
  public static class ArrayUtil
  {
    /// <summary>True when both are null, or have equal elements in the same order.</summary>
    public static bool Equals<T>(T[] first, T[] second) =>
      ReferenceEquals(first, second) || first != null && second != null && first.SequenceEqual(second);

    public static bool Contains<T>(T[] array, T item, IEqualityComparer<T> comparer) => array.Contains(item, comparer);
  }
}
