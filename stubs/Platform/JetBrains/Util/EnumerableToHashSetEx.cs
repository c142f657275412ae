// Stand-in for the vendor platform's ToHashSet of the keys an enumerable's items select.
using System;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Util
{
  public static class EnumerableToHashSetEx
  {
    public static HashSet<TKey> ToHashSet<T, TKey>(this IEnumerable<T> source, Func<T, TKey> selector) => new HashSet<TKey>(source.Select(selector));
  }
}
