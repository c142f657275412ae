// Stand-in for the vendor platform's EmptyList: one shared empty read-only list per item type.
using System;
using System.Collections.Generic;

namespace JetBrains.Util
{
  public static class EmptyList<T>
  {
    public static readonly IList<T> Instance = Array.Empty<T>();
    public static readonly IEnumerable<T> Enumerable = Array.Empty<T>();
  }
}
