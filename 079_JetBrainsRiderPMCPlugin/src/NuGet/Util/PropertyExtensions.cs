/*
 * One-shot subscriptions: each runs its callback once and then, because the handler returns true,
 * AdviseUntil stops listening.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Util
{
  public static class PropertyExtensions
  {
    public static void AdviseOnce_True(this IReadonlyProperty<bool> property, Lifetime lifetime,
      Action action)
    {
      property.AdviseUntil(lifetime, value =>
      {
        // False values leave the subscription active, so the action waits for the first true.
        if (!value)
          return false;
        
        action();
        return true;
      });
    }

    public static void AdviseOnce_NotNull<T>(this IViewableProperty<T?> me, Lifetime lifetime, Action<T> handler) where T : struct
    {
      me.AdviseUntil(lifetime, value =>
      {
        // Null values are skipped; the handler receives the first non-null value, unwrapped.
        if (!value.HasValue)
          return false;

        handler(value.Value);
        return true;
      });
    }
  }
}
