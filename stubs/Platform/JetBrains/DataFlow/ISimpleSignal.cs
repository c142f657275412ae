// Stand-in for the vendor platform's data-flow ISimpleSignal: an event without a value.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.DataFlow
{
  public interface ISimpleSignal
  {
    void Fire();
    void Advise(Lifetime lifetime, Action handler);

    /// <summary>Subscribes a handler that takes the event's (empty) value.</summary>
    void Advise(Lifetime lifetime, Action<JetBrains.Core.Unit> handler) => Advise(lifetime, () => handler(JetBrains.Core.Unit.Instance));
  }
}
