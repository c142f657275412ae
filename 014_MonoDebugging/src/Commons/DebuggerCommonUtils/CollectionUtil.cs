// The debugger's collection helpers (namespace Debugger.Common.Utils), in the core's assembly: the symbols library (part 006) sees
// the platform's CollectionUtil alone, the CLR debugger names this one by an alias.
using System.Collections.Generic;

namespace Debugger.Common.Utils
{
  public static class CollectionUtil
  {
    public static T[] WrapInArray<T>(this T item) => new[] { item };

    public static ISet<T> ToSet<T>(this IEnumerable<T> items) => new HashSet<T>(items);
  }
}
