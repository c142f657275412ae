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
  }
}
