// Stand-in for the vendor platform's data-flow helpers of signals that carry no value.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;

namespace JetBrains.DataFlow
{
  public static class SignalEx
  {
    public static void Advise(this ISignal<Unit> signal, Lifetime lifetime, Action handler) => signal.Advise(lifetime, _ => handler());

    /// <summary>The target fires each value that the source fires, while the lifetime lasts.</summary>
    public static void Advise<T>(this ISource<T> source, Lifetime lifetime, ISignal<T> target) => source.Advise(lifetime, target.Fire);
  }
}
