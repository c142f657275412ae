// Stand-in for the vendor platform's IProtocol: one side of a connection, with its serializers,
// identities, scheduler and wire.
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.Rd
{
  public interface IProtocol : IRdDynamic
  {
    string Name { get; }
    ISerializers Serializers { get; }
    IIdentities Identities { get; }
    IScheduler Scheduler { get; }
    IWire Wire { get; }
    Lifetime Lifetime { get; }
  }
}
