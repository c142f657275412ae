// Stand-in for the vendor platform's data-flow helpers on properties.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.DataFlow
{
  public static class PropertyEx
  {
    /// <summary>Runs the handler under a nested lifetime for each non-null value, ending it when the value changes.</summary>
    public static void WhenNotNull<T>(this IReadonlyProperty<T> property, Lifetime lifetime, Action<Lifetime, T> handler) where T : class =>
      property.View(lifetime, (valueLifetime, value) =>
      {
        if (value != null) handler(valueLifetime, value);
      });
  }
}
