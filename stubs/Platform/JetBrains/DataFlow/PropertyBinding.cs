// Stand-in for the vendor platform's PropertyBinding: properties computed from others while a lifetime lasts.
using System;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.DataFlow
{
  public static class PropertyBinding
  {
    /// <summary>Keeps the target computed from the two sources while the lifetime lasts (and the sources from the target, where a way back is given).</summary>
    public static void Create2<T1, T2, TResult>(Lifetime lifetime, IProperty<T1> first, IProperty<T2> second, IProperty<TResult> target,
      Func<T1, T2, TResult> forward, Func<TResult, (T1, T2)> back)
    {
      void Update() => target.Value = forward(first.Value, second.Value);
      Update();
      first.Change.Advise(lifetime, _ => Update());
      second.Change.Advise(lifetime, _ => Update());
      if (back != null)
        target.Change.Advise(lifetime, args =>
        {
          if (!args.HasNew) return;
          var (a, b) = back(args.New);
          first.Value = a;
          second.Value = b;
        });
    }

    /// <summary>A property that is true while all the given ones are.</summary>
    public static IViewableProperty<bool> CreateAnd(Lifetime lifetime, params IViewableProperty<bool>[] properties)
    {
      var result = new ViewableProperty<bool>(properties.All(p => p.Value));
      foreach (var property in properties)
        property.Change.Advise(lifetime, _ => result.Value = properties.All(p => p.Value));
      return result;
    }

    /// <summary>A property that is true while any of the given ones is.</summary>
    public static IProperty<bool> CreateOr(Lifetime lifetime, params IProperty<bool>[] properties)
    {
      var result = new Property<bool>("Or", properties.Any(p => p.Value));
      foreach (var property in properties)
        property.Change.Advise(lifetime, _ => result.Value = properties.Any(p => p.Value));
      return result;
    }

    /// <summary>A property that is true while either of the two is, following them as long as they change.</summary>
    public static IProperty<bool> Or(IProperty<bool> first, IProperty<bool> second) => CreateOr(Lifetime.Eternal, first, second);
  }
}
