// Stand-in for the vendor platform's ArrayUtil: array helpers.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Util
{
  public static class ArrayUtil
  {
    public static bool Contains<T>(T[] array, T item, IEqualityComparer<T> comparer) => array.Contains(item, comparer);
  }
}
