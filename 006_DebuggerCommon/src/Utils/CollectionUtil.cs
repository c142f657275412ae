using System.Collections.Generic;

namespace Debugger.Common.Utils
{
  public static class CollectionUtil
  {
    public static T[] WrapInArray<T>(this T item) => new[] { item };

    public static ISet<T> ToSet<T>(this IEnumerable<T> items) => new HashSet<T>(items);
  }
}
