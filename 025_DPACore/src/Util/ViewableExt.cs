/*
 * Extension helpers for reactive values: mirroring into a named property, mapping, logging
 * updates, re-publishing values through the shell's queue, and reacting only to true flags. Every
 * subscription is tied to the lifetime passed in.
 */
using System;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace DPA.Core.Util
{
  public static class ViewableExt
  {
    public static IProperty<T> ToProperty<T>(this IReadonlyProperty<T> source, Lifetime lifetime, string name)
    {
      var prop = new Property<T>(name);
      // Once the lifetime ends, the returned property keeps its last value but stops following the
      // source.
      source.Advise(lifetime, value => prop.SetValue(value));
      return prop;
    }

    public static IReadonlyProperty<TOut> Select<TIn, TOut>(this ISource<TIn> source, Lifetime lifetime, Func<TIn, TOut> transform)
    {
      var prop = new ViewableProperty<TOut>();
      source.Advise(lifetime, value => prop.Value = transform(value));
      return prop;
    }

    public static IReadonlyProperty<TOut> SelectNotNull<TIn, TOut>(this ISource<TIn> source, Lifetime lifetime, Func<TIn, TOut> transform) where TIn : class
    {
      var prop = new ViewableProperty<TOut>();
      // Null source values are skipped, so the output keeps its previous transformed value.
      source.AdviseNotNull(lifetime, value => prop.Value = transform(value));
      return prop;
    }

    public static IReadonlyProperty<T> TraceUpdates<T>(this IReadonlyProperty<T> source, ILogger logger, string providerName, Lifetime lifetime, Func<T, string> itemToText = null)
    {
      // Whether tracing is on is checked once, at call time; if tracing is enabled later, no
      // subscription exists.
      if (logger.IsTraceEnabled())
      {
        // A null value prints as "<null>"; when itemToText is absent or returns null, ToString is
        // used instead.
        source.Advise(lifetime, update => logger.Trace("{0} updated to: {1}", providerName, update == null ? "<null>" : itemToText?.Invoke(update) ?? update.ToString()));
      }
      // Returns the source itself, so the call can be chained without changing the value stream.
      return source;
    }

    public static IReadonlyProperty<T> SwitchToMainThread<T>(this IReadonlyProperty<T> source, Lifetime lifetime, IShellLocks locks)
    {
      var prop = new ViewableProperty<T>();
      // Each value is queued under the same lifetime, so the output changes later, on the thread
      // that runs the queue, not during the source notification.
      source.Advise(lifetime, value => locks.Queue(lifetime, nameof(SwitchToMainThread), () => prop.Value = value));
      return prop;
    }

    public static void Advise_RaisingFront(this ISource<bool> source, Lifetime lifetime, Action handler)
    {
      source.Advise(lifetime, flag =>
      {
        // False values are ignored, so the handler runs on every true notification and never on
        // false.
        if (flag)
          handler();
      });
    }
  }
}
