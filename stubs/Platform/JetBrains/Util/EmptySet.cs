// Stand-in for the vendor platform's EmptySet: one shared empty, read-only set per item type.
using System.Collections.Generic;
using System.Collections.Immutable;

namespace JetBrains.Util
{
  public static class EmptySet<T>
  {
    public static readonly ISet<T> Instance = ImmutableHashSet<T>.Empty;
  }
}
