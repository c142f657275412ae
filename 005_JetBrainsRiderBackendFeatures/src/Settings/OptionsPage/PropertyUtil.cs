/*
 * Extension methods that keep a data-flow property and a viewable property in step for a lifetime.
 * Two-way binding copies the first property into the second at once, then forwards changes in both
 * directions through the given converters. One-way binding only forwards source changes to the
 * target, optionally queued on a scheduler. Overloads without converters pass values through
 * unchanged.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage
{
  public static class PropertyUtil
  {
    public static void BindTwoWay<TValue>([NotNull] this IProperty<TValue> point1, Lifetime lifetime, [NotNull] IViewableProperty<TValue> point2)
    {
      BindTwoWay(point1, lifetime, point2, p => p, p => p);
    }

    public static void BindTwoWay<TSource, TTarget>([NotNull] this IProperty<TSource> point1, Lifetime lifetime, [NotNull] IViewableProperty<TTarget> point2, Func<TSource, TTarget> convert, Func<TTarget, TSource> convertBack)
    {
      // The first property's value wins at bind time, because point2 is overwritten before either
      // subscription exists.
      point2.Value = convert(point1.Value);
      point1.Change.Advise_NoAcknowledgement(lifetime, args =>
      {
        // Changes after the lifetime ends are ignored, as are change events that carry no new
        // value.
        if (lifetime.IsTerminated) return;
        if (args.HasNew) point2.Value = convert(args.New);
      });
      point2.Change.Advise(lifetime, val =>
      {
        if (lifetime.IsTerminated) return;
        // Each change of point2 is converted back and written into point1.
        point1.Value = convertBack(val);
      });
    }
    public static void BindOneWay<TValue>([NotNull] this IProperty<TValue> source, Lifetime lifetime, [NotNull] IViewableProperty<TValue> target, IScheduler scheduler = null,  ILogger logger = null)
    {
      BindOneWay(source, lifetime, target, p => p, scheduler, logger);
    }

    public static void BindOneWay<TSource, TTarget>([NotNull] this IProperty<TSource> source, Lifetime lifetime, [NotNull] IViewableProperty<TTarget> target, Func<TSource, TTarget> convert, IScheduler scheduler = null,  ILogger logger = null)
    {
      target.Value = convert(source.Value);
      source.Change.Advise_NoAcknowledgement(lifetime, args =>
      {
        Action action = () =>
        {
          if (lifetime.IsTerminated) return;
          if (args.HasNew)
          {
            var newValue = convert(args.New);
            logger?.Trace("Send new value {0}", newValue);
            target.Value = newValue;
          }
        };
        // With a scheduler, the write is queued, so the lifetime check and the conversion happen
        // when the action runs, not when the change fires. Without a scheduler, the target updates
        // synchronously.
        if (scheduler != null)
          scheduler.Queue(action);
        else
          action();
      });
    }
  }
}
