// Stand-in for the vendor platform's helpers that flow the backend's properties into the protocol's:
// the protocol's property takes the source's value (converted) now and at each of its changes.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.RdBackend.Common.Features
{
  public static class RdPropertyFlowEx
  {
    public static void FlowInto<T>(this IProperty<T> source, Lifetime lifetime, IViewableProperty<T> target) =>
      source.FlowInto(lifetime, target, value => value);

    public static void FlowInto<TSource, TTarget>(this IProperty<TSource> source, Lifetime lifetime, IViewableProperty<TTarget> target, Func<TSource, TTarget> convert) =>
      source.Change.Advise(lifetime, args => { if (args.HasNew) target.Value = convert(args.New); });
  }
}
