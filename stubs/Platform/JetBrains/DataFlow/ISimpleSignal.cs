// Stand-in for the vendor platform's data-flow ISimpleSignal: an event without a value (a signal of
// Unit whose handlers may also take no argument).
using System;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;

namespace JetBrains.DataFlow
{
  public interface ISimpleSignal : ISignal<Unit>
  {
    void Fire();
    void Advise(Lifetime lifetime, Action handler);

    /// <summary>Subscribes a handler that takes the event's (empty) value.</summary>
    void Advise(Lifetime lifetime, Action<JetBrains.Core.Unit> handler) => Advise(lifetime, () => handler(JetBrains.Core.Unit.Instance));
  }
}
