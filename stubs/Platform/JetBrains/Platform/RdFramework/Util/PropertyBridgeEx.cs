// Stand-in for the vendor platform's PropertyBridgeEx: one property follows another across the
// protocol and the data flow (its value now and each change), converted where the types differ.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Platform.RdFramework.Util
{
  public static class PropertyBridgeEx
  {
    public static void FlowInto<T>(this IViewableProperty<T> source, Lifetime lifetime, IProperty<T> target) =>
      source.Advise(lifetime, value => target.Value = value);

    public static void FlowInto<T, TRd>(this IProperty<T> source, Lifetime lifetime, IViewableProperty<TRd> target, Func<T, TRd> convert) =>
      source.Change.Advise(lifetime, args =>
      {
        if (args.HasNew) target.Value = convert(args.New);
      });

    public static void FlowInto<T, TRd>(this IViewableProperty<T> source, Lifetime lifetime, IViewableProperty<TRd> target, Func<T, TRd> convert) =>
      source.Advise(lifetime, value => target.Value = convert(value));

    /// <summary>The two properties follow each other: the protocol's takes the data flow's value now, then each changes the other.</summary>
    public static void Bind<T>(this IProperty<T> property, Lifetime lifetime, IViewableProperty<T> model)
    {
      property.Change.Advise(lifetime, args =>
      {
        if (args.HasNew && (!model.Maybe.HasValue || !Equals(model.Value, args.New))) model.Value = args.New;
      });
      model.Advise(lifetime, value =>
      {
        if (!Equals(property.Value, value)) property.Value = value;
      });
    }
  }
}
