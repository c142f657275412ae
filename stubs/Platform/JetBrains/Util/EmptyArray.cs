// Stand-in for the vendor platform's EmptyArray: one shared empty array per item type.
using System;

namespace JetBrains.Util
{
  public static class EmptyArray<T>
  {
    public static readonly T[] Instance = Array.Empty<T>();
  }
}
