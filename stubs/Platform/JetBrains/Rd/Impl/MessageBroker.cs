// Stand-in for the vendor platform's MessageBroker: hands each incoming message to the entity
// with its id, on that entity's scheduler, in the order received. Messages for an entity that
// is not bound yet wait until it is; those that waited are handed on in the order they came in,
// also across the entities bound together (the members of a value that was received).
using System.Collections.Generic;
using JetBrains.Lifetimes;
using JetBrains.Serialization;

namespace JetBrains.Rd.Impl
{
  public class MessageBroker
  {
    private readonly object myLock = new object();
    private readonly Dictionary<RdId, IRdWireable> mySubscriptions = new Dictionary<RdId, IRdWireable>();
    private readonly List<KeyValuePair<RdId, byte[]>> myUnprocessed = new List<KeyValuePair<RdId, byte[]>>();

    public void Dispatch(RdId id, byte[] message)
    {
      lock (myLock)
      {
        if (mySubscriptions.TryGetValue(id, out var entity))
        {
          Deliver(entity, message);
          return;
        }
        myUnprocessed.Add(new KeyValuePair<RdId, byte[]>(id, message));
      }
    }

    public void AdviseOn(Lifetime lifetime, IRdWireable entity)
    {
      var id = entity.RdId;
      lock (myLock)
      {
        mySubscriptions[id] = entity;
        // The messages that waited are handed on once the entities bound with this one are bound
        // too, all in the order received.
        if (myUnprocessed.Exists(pair => pair.Key == id)) entity.WireScheduler.Queue(DeliverUnprocessed);
      }
      lifetime.OnTermination(() =>
      {
        lock (myLock)
        {
          if (mySubscriptions.TryGetValue(id, out var current) && ReferenceEquals(current, entity)) mySubscriptions.Remove(id);
        }
      });
    }

    private void DeliverUnprocessed()
    {
      var ready = new List<KeyValuePair<IRdWireable, byte[]>>();
      lock (myLock)
      {
        myUnprocessed.RemoveAll(pair =>
        {
          if (!mySubscriptions.TryGetValue(pair.Key, out var entity)) return false;
          ready.Add(new KeyValuePair<IRdWireable, byte[]>(entity, pair.Value));
          return true;
        });
      }
      foreach (var pair in ready)
      {
        if (pair.Key.WireScheduler.IsActive) Receive(pair.Key, pair.Value);
        else Deliver(pair.Key, pair.Value);
      }
    }

    private void Deliver(IRdWireable entity, byte[] message) => entity.WireScheduler.Queue(() => Receive(entity, message));

    private void Receive(IRdWireable entity, byte[] message)
    {
      lock (myLock)
      {
        if (!mySubscriptions.TryGetValue(entity.RdId, out var current) || !ReferenceEquals(current, entity)) return;
      }
      entity.OnWireReceived(new UnsafeReader(message));
    }
  }
}
