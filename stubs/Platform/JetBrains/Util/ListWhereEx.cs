// Stand-in for the vendor platform's ToListWhere: the items that match, as a list.
using System;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Util
{
  public static class ListWhereEx
  {
    public static List<T> ToListWhere<T>(this IEnumerable<T> items, Func<T, bool> predicate) => items.Where(predicate).ToList();
  }
}
