// Stand-in for the vendor platform's MessageBroker: hands each incoming message to the entity
// with its id, on that entity's scheduler, in the order received. Messages for an entity that
// is not bound yet wait until it is.
using System.Collections.Generic;
using JetBrains.Lifetimes;
using JetBrains.Serialization;

namespace JetBrains.Rd.Impl
{
  public class MessageBroker
  {
    private readonly object myLock = new object();
    private readonly Dictionary<RdId, IRdWireable> mySubscriptions = new Dictionary<RdId, IRdWireable>();
    private readonly Dictionary<RdId, List<byte[]>> myUnprocessed = new Dictionary<RdId, List<byte[]>>();

    public void Dispatch(RdId id, byte[] message)
    {
      lock (myLock)
      {
        if (mySubscriptions.TryGetValue(id, out var entity))
        {
          Deliver(entity, message);
          return;
        }
        if (!myUnprocessed.TryGetValue(id, out var list)) myUnprocessed[id] = list = new List<byte[]>();
        list.Add(message);
      }
    }

    public void AdviseOn(Lifetime lifetime, IRdWireable entity)
    {
      var id = entity.RdId;
      lock (myLock)
      {
        mySubscriptions[id] = entity;
        if (myUnprocessed.TryGetValue(id, out var pending))
        {
          myUnprocessed.Remove(id);
          foreach (var message in pending) Deliver(entity, message);
        }
      }
      lifetime.OnTermination(() =>
      {
        lock (myLock)
        {
          if (mySubscriptions.TryGetValue(id, out var current) && ReferenceEquals(current, entity)) mySubscriptions.Remove(id);
        }
      });
    }

    private void Deliver(IRdWireable entity, byte[] message)
    {
      entity.WireScheduler.Queue(() =>
      {
        lock (myLock)
        {
          if (!mySubscriptions.TryGetValue(entity.RdId, out var current) || !ReferenceEquals(current, entity)) return;
        }
        entity.OnWireReceived(new UnsafeReader(message));
      });
    }
  }
}
