using System;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.DPA.Ide.Core.Utlis
{
  /// <summary>
  /// Binds a settings property (data flow) to a viewable property of the IDE side: one way, from the
  /// setting, or both ways; a converter maps between the stored value and the shown one.
  /// </summary>
  public static class PropertyBindingEx
  {
    public static void BindOneWay<T>(this IProperty<T> source, Lifetime lifetime, IViewableProperty<T> target) =>
      source.BindOneWay(lifetime, target, value => value);

    public static void BindOneWay<TSource, TTarget>(this IProperty<TSource> source, Lifetime lifetime, IViewableProperty<TTarget> target,
      Func<TSource, TTarget> convert)
    {
      if (source.HasValue) target.Value = convert(source.Value);
      source.Change.Advise(lifetime, args =>
      {
        if (args.HasNew) target.Value = convert(args.New);
      });
    }

    public static void BindTwoWay<T>(this IProperty<T> source, Lifetime lifetime, IViewableProperty<T> target) =>
      source.BindTwoWay(lifetime, target, value => value, value => value);

    public static void BindTwoWay<TSource, TTarget>(this IProperty<TSource> source, Lifetime lifetime, IViewableProperty<TTarget> target,
      Func<TSource, TTarget> convert, Func<TTarget, TSource> convertBack)
    {
      source.BindOneWay(lifetime, target, convert);
      target.Advise(lifetime, value =>
      {
        var stored = convertBack(value);
        if (!source.HasValue || !Equals(source.Value, stored)) source.Value = stored;
      });
    }
  }
}
