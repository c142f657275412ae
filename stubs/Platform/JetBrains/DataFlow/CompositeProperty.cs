// Stand-in for the vendor platform's CompositeProperty: a property computed from two others, kept up to date.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.DataFlow
{
  public static class CompositeProperty
  {
    public static IProperty<TResult> Create<T1, T2, TResult>(Lifetime lifetime, IProperty<T1> first, IProperty<T2> second, Func<T1, T2, TResult> compute) =>
      CompositeProperty<T1, T2, TResult>.Create(lifetime, first, second, compute);
  }

  public static class CompositeProperty<T1, T2, TResult>
  {
    public static IProperty<TResult> Create(Lifetime lifetime, IProperty<T1> first, IProperty<T2> second, Func<T1, T2, TResult> compute)
    {
      var result = new Property<TResult>("CompositeProperty", compute(first.Value, second.Value));
      first.Change.Advise(lifetime, _ => result.Value = compute(first.Value, second.Value));
      second.Change.Advise(lifetime, _ => result.Value = compute(first.Value, second.Value));
      return result;
    }
  }
}
