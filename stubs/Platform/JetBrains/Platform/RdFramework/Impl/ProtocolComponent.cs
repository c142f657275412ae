// Stand-in for the vendor platform's ProtocolComponent: the shell's protocol as a component; the
// start-up registrars add their serializers before anything is bound to it.
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;

namespace JetBrains.Platform.RdFramework.Impl
{
  public abstract class ProtocolComponent : Protocol
  {
    protected ProtocolComponent(string name, ISerializers serializers, IIdentities identities, IScheduler scheduler, IWire wire,
      Lifetime lifetime, IEnumerable<IRdStartUpSerializerRegistrar> registrars)
      : base(name, serializers, identities, scheduler, wire, lifetime)
    {
      foreach (var registrar in registrars) registrar.Register(serializers);
    }

    public virtual bool? IsBackend => null;
  }
}
