// Stand-in for the vendor platform's helpers of data-flow properties that take a lifetime by its interface.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.DataFlow
{
  public static class PropertyLifetimeInterfaceEx
  {
    /// <summary>Calls the handler each time the value becomes true (at once if it is).</summary>
    public static void Advise_When(this IProperty<bool> property, ILifetime lifetime, Action<bool> handler) =>
      property.When((Lifetime)lifetime, value => value, handler);
  }
}
