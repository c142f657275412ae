// Stand-in for the vendor platform's RdReactiveBase: a bindable entity that sends and receives
// messages addressed to its id.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Serialization;

namespace JetBrains.Rd.Base
{
  public abstract class RdReactiveBase : RdBindableBase, IRdWireable
  {
    /// <summary>Whether the entity may be used from any thread, not only the protocol's scheduler.</summary>
    public bool Async { get; set; }

    public virtual IScheduler WireScheduler => Proto?.Scheduler ?? SynchronousScheduler.Instance;

    protected override void Init(Lifetime lifetime)
    {
      base.Init(lifetime);
      Proto.Wire.Advise(lifetime, this);
    }

    public abstract void OnWireReceived(UnsafeReader reader);

    protected void SendMessage(Action<UnsafeWriter> writer) => Proto.Wire.Send(RdId, writer);

    /// <summary>Gives a bindable value held by this entity an id (if it has none) and binds it.</summary>
    protected void BindValue(Lifetime lifetime, object value, string name)
    {
      if (value is not IRdBindable bindable || !IsBound) return;
      if (bindable.RdId.IsNil) bindable.Identify(Proto.Identities, Proto.Identities.Next(RdId));
      bindable.Bind(lifetime, this, name);
    }
  }
}
