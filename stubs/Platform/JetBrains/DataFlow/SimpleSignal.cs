// Stand-in for the vendor platform's data-flow SimpleSignal.
using System;
using JetBrains.Core;
using JetBrains.Lifetimes;

namespace JetBrains.DataFlow
{
  public class SimpleSignal : ISimpleSignal
  {
    private readonly Collections.Viewable.Signal<Unit> mySignal = new Collections.Viewable.Signal<Unit>();

    public SimpleSignal(string id) => Id = id;

    public SimpleSignal(Lifetime lifetime, string id) : this(id) { }

    public string Id { get; }

    public void Fire() => mySignal.Fire(Unit.Instance);

    public void Fire(Unit value) => mySignal.Fire(value);

    public void Advise(Lifetime lifetime, Action handler) => mySignal.Advise(lifetime, _ => handler());

    public void Advise(Lifetime lifetime, Action<Unit> handler) => mySignal.Advise(lifetime, handler);
  }
}
