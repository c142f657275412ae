// Stand-in for the vendor platform's IdentityFunc: the function that answers its argument.
using System;

namespace JetBrains.Util
{
  public static class IdentityFunc<T>
  {
    public static readonly Func<T, T> Instance = x => x;
  }
}
