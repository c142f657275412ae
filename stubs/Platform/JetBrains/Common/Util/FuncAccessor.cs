// Stand-in for the profiling engine's FuncAccessor: an accessor whose data a function gives for the
// lifetime it is asked for.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Common.Util
{
  public static class FuncAccessor
  {
    public static IAccessor<T> Create<T>(Func<Lifetime, T> get) => new Accessor<T>(get);

    private sealed class Accessor<T> : IAccessor<T>
    {
      private readonly Func<Lifetime, T> myGet;
      public Accessor(Func<Lifetime, T> get) { myGet = get; }
      public T Get(Lifetime lifetime) => myGet(lifetime);
    }
  }
}
