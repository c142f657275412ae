// Stand-in for the vendor platform's MessageBroker: hands each incoming message to the entity
// with its id, on that entity's scheduler, in the order received. Messages for an entity that
// is not bound yet wait until it is; those that waited are handed on in the order they came in,
// also across the entities bound together (the members of a value that was received), and before
// the entity's later messages.
using System.Collections.Generic;
using JetBrains.Diagnostics;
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
      IRdWireable entity;
      lock (myLock)
      {
        if (!mySubscriptions.TryGetValue(id, out entity) || myUnprocessed.Exists(pair => pair.Key == id))
        {
          myUnprocessed.Add(new KeyValuePair<RdId, byte[]>(id, message));
          return;
        }
      }
      Deliver(entity, message);
    }

    public void AdviseOn(Lifetime lifetime, IRdWireable entity)
    {
      var id = entity.RdId;
      bool waiting;
      lock (myLock)
      {
        mySubscriptions[id] = entity;
        waiting = myUnprocessed.Exists(pair => pair.Key == id);
      }
      // The messages that waited are handed on once the entities bound with this one are bound
      // too, all in the order received.
      if (waiting) entity.WireScheduler.Queue(DeliverUnprocessed);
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
        if (!pair.Key.WireScheduler.IsActive)
        {
          Deliver(pair.Key, pair.Value);
          continue;
        }
        // Each message is received on its own, as when it is queued: one that fails does not keep
        // the others from their entities.
        try
        {
          Receive(pair.Key, pair.Value);
        }
        catch (System.Exception e)
        {
          Log.Root.Error(e);
        }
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
