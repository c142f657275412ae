// Stand-in for the vendor platform's DTE client connection: connects to the IDE's DTE host on a
// loopback port, for a lifetime, and binds the DTE protocol model there.
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rider.Model;

namespace JetBrains.EnvDTE.Client
{
  public class ConnectionManager
  {
    public ConnectionManager(Lifetime lifetime, int port)
    {
      var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "DTE client");
      var wire = new SocketWire.Client(lifetime, scheduler, port, "DTE client");
      var protocol = new Protocol("DTE client", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
      Model = new DteProtocolModel(lifetime, protocol);
    }

    public DteProtocolModel Model { get; }
  }
}
