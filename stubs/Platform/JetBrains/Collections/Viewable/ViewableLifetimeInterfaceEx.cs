// Stand-in for the vendor platform's helpers of viewable collections that take a lifetime by its interface.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Collections.Viewable
{
  public static class ViewableLifetimeInterfaceEx
  {
    public static void View<TK, TV>(this IViewableMap<TK, TV> map, ILifetime lifetime, Action<Lifetime, TK, TV> handler) =>
      map.View((Lifetime)lifetime, handler);
  }
}
