// Stand-in for the vendor platform's EmptyList: one shared empty read-only list per item type.
using System;
using System.Collections.Generic;

namespace JetBrains.Util
{
  public static class EmptyList<T>
  {
    public static readonly T[] Instance = Array.Empty<T>();
    public static readonly IReadOnlyList<T> ReadOnly = Array.Empty<T>();
    public static IEnumerable<T> Enumerable => Array.Empty<T>();
    public static IReadOnlyCollection<T> Collection => Array.Empty<T>();
  }
}
