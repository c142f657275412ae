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

    /// <summary>Compares arrays item by item (in order), and orders them by their first differing item, then by length.</summary>
    public sealed class ArrayEqualityComparer<T> : IEqualityComparer<T[]>, IComparer<T[]>
    {
      public static readonly ArrayEqualityComparer<T> Default = new ArrayEqualityComparer<T>();

      public bool Equals(T[] x, T[] y) => ArrayUtil.Equals(x, y);

      public int GetHashCode(T[] array)
      {
        var hash = 0;
        if (array != null)
          foreach (var item in array) hash = hash * 31 + (item?.GetHashCode() ?? 0);
        return hash;
      }

      public int Compare(T[] x, T[] y)
      {
        if (ReferenceEquals(x, y)) return 0;
        if (x == null) return -1;
        if (y == null) return 1;
        for (var i = 0; i < x.Length && i < y.Length; i++)
        {
          var byItem = Comparer<T>.Default.Compare(x[i], y[i]);
          if (byItem != 0) return byItem;
        }
        return x.Length.CompareTo(y.Length);
      }
    }
  }
}
