// Stand-in for the vendor platform's bridges between protocol properties and data-flow properties.
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Platform.RdFramework.Util
{
  public static class RdPropertyUtil
  {
    /// <summary>A data-flow property that shares the value of the viewable property, both ways.</summary>
    public static IProperty<T> AsIProperty<T>(this IViewableProperty<T> property, string id)
    {
      var result = new Property<T>(id);
      property.Advise(Lifetime.Eternal, value => result.Value = value);
      result.Change.Advise(Lifetime.Eternal, args =>
      {
        if (args.HasNew) property.Value = args.New;
      });
      return result;
    }

    /// <summary>Lets the property's value flow into the viewable property while the lifetime lasts.</summary>
    public static void FlowInto<T>(this IProperty<T> source, Lifetime lifetime, IViewableProperty<T> target) =>
      source.Change.Advise(lifetime, args =>
      {
        if (args.HasNew) target.Value = args.New;
      });

    /// <summary>A read-only view of the property that follows it while the lifetime lasts.</summary>
    public static IReadonlyProperty<T> AsReadOnly<T>(this IProperty<T> property, Lifetime lifetime)
    {
      var result = new ViewableProperty<T>();
      property.Change.Advise(lifetime, args =>
      {
        if (args.HasNew) result.Value = args.New;
      });
      return result;
    }
  }
}
