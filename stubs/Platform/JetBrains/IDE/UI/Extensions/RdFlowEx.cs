// Stand-in for the vendor platform's helpers that let a property's value flow into a property of
// the protocol (converted when asked) for as long as a lifetime lasts.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.IDE.UI.Extensions
{
  public static class RdFlowEx
  {
    public static void FlowIntoRd<T>(this IReadonlyProperty<T> source, Lifetime lifetime, IViewableProperty<T> target) =>
      source.FlowIntoRd(lifetime, value => value, target);

    public static void FlowIntoRd<TSource, TTarget>(this IReadonlyProperty<TSource> source, Lifetime lifetime, IViewableProperty<TTarget> target, Func<TSource, TTarget> convert) =>
      source.FlowIntoRd(lifetime, convert, target);

    public static void FlowIntoRd<TSource, TTarget>(this IReadonlyProperty<TSource> source, Lifetime lifetime, Func<TSource, TTarget> convert, IViewableProperty<TTarget> target) =>
      source.Advise(lifetime, value => target.Value = convert(value));

    /// <summary>The protocol's property takes the data-flow property's value and each change of it.</summary>
    public static void FlowIntoRd<T>(this JetBrains.DataFlow.IProperty<T> source, Lifetime lifetime, IViewableProperty<T> target)
    {
      target.Value = source.Value;
      source.Change.Advise(lifetime, args => { if (args.HasNew) target.Value = args.New; });
    }

    /// <summary>The protocol's property takes the data-flow property's value and each change of it, converted.</summary>
    public static void FlowIntoRd<TSource, TTarget>(this JetBrains.DataFlow.IProperty<TSource> source, Lifetime lifetime, IViewableProperty<TTarget> target, Func<TSource, TTarget> convert)
    {
      target.Value = convert(source.Value);
      source.Change.Advise(lifetime, args => { if (args.HasNew) target.Value = convert(args.New); });
    }

    /// <summary>Handles the protocol property's values (the current one first) until the handler returns true.</summary>
    public static void AdviseUntil<T>(this IViewableProperty<T> property, Lifetime lifetime, Func<T, bool> handler) =>
      JetBrains.Collections.Viewable.ReactiveEx.AdviseUntil(property, lifetime, handler);

    /// <summary>Keeps the two properties equal both ways while the lifetime lasts; the protocol's property starts from the source.</summary>
    public static void BindRd<T>(this IViewableProperty<T> source, Lifetime lifetime, IViewableProperty<T> rdProperty)
    {
      source.Advise(lifetime, value =>
      {
        if (!rdProperty.Maybe.HasValue || !Equals(rdProperty.Value, value)) rdProperty.Value = value;
      });
      rdProperty.Advise(lifetime, value =>
      {
        if (!Equals(source.Value, value)) source.Value = value;
      });
    }
  }
}
