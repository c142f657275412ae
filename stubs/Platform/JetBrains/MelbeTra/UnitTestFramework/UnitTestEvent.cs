// Stand-in for the vendor platform's events of the unit-test runner: subscribers for a lifetime.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.UnitTestFramework
{
  public sealed class UnitTestEvent<T>
  {
    private readonly Signal<T> mySignal = new Signal<T>();
    public void Subscribe(Lifetime lifetime, Action<T> handler) => mySignal.Advise(lifetime, handler);
    public void Fire(T value) => mySignal.Fire(value);
  }
}
