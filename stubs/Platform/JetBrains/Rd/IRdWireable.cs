// Stand-in for the vendor platform's IRdWireable: an entity that receives the wire's messages
// addressed to its id, on its scheduler.
using JetBrains.Collections.Viewable;
using JetBrains.Serialization;

namespace JetBrains.Rd
{
  public interface IRdWireable
  {
    RdId RdId { get; }
    IScheduler WireScheduler { get; }
    void OnWireReceived(UnsafeReader reader);
  }
}
