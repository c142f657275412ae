// Stand-in for the vendor platform's helpers of sequences that its root namespace holds.
using System.Collections.Generic;

namespace JetBrains
{
  public static class EnumerableEx
  {
    public static ISet<T> ToSet<T>(this IEnumerable<T> items) => new HashSet<T>(items);
  }
}
