// Stand-in for the vendor platform's JetFunc: the predicates that answer the same for every value.
using System;

namespace JetBrains.Util
{
  public static class JetFunc<T>
  {
    public static readonly Func<T, bool> True = _ => true;
    public static readonly Func<T, bool> False = _ => false;
  }
}
