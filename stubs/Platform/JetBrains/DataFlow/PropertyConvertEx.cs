// Stand-in for the vendor platform's flow of a data-flow property into another of another type.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.DataFlow
{
  public static class PropertyConvertEx
  {
    /// <summary>The target takes the source's converted value now and at each change, while the lifetime lasts.</summary>
    public static void FlowInto<TSource, TTarget>(this IProperty<TSource> source, Lifetime lifetime, IProperty<TTarget> target,
      Func<TSource, TTarget> convert) =>
      source.Change.Advise(lifetime, args =>
      {
        if (args.HasNew) target.Value = convert(args.New);
      });
  }
}
