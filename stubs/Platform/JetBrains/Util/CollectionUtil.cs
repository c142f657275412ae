// Stand-in for the vendor platform's CollectionUtil: collection helpers.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Util
{
  public static class CollectionUtil
  {
    public static bool IsEmpty<T>(this IEnumerable<T> source) => source == null || !source.Any();
  }
}
