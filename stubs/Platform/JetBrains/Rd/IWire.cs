// Stand-in for the vendor platform's IWire: carries messages, each addressed to an entity id,
// between the two sides of a protocol.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Serialization;

namespace JetBrains.Rd
{
  public interface IWire
  {
    IViewableProperty<bool> Connected { get; }
    void Send(RdId id, Action<UnsafeWriter> writer);
    void Advise(Lifetime lifetime, IRdWireable entity);
  }
}
