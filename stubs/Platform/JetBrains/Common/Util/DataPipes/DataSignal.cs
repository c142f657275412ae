// Stand-in for the vendor platform's data pipes: the plain data signal.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.Common.Util.DataPipes
{
  public sealed class DataSignal : IDataSignalController
  {
    private readonly Signal<bool> mySignal = new Signal<bool>();

    public void Subscribe(Lifetime lifetime, Action handler) => mySignal.Advise(lifetime, _ => handler());

    public void Raise() => mySignal.Fire(true);
  }
}
