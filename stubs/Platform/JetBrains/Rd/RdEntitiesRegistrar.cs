// Stand-in for the vendor platform's RdEntitiesRegistrar: the bound entities of a protocol by id.
using System.Collections.Concurrent;
using JetBrains.Lifetimes;

namespace JetBrains.Rd
{
  public sealed class RdEntitiesRegistrar
  {
    private readonly ConcurrentDictionary<RdId, IRdDynamic> myEntities = new ConcurrentDictionary<RdId, IRdDynamic>();

    public void Register(Lifetime lifetime, RdId id, IRdDynamic entity)
    {
      myEntities[id] = entity;
      lifetime.OnTermination(() => myEntities.TryRemove(id, out _));
    }

    public bool TryGetEntity(RdId id, out IRdDynamic entity) => myEntities.TryGetValue(id, out entity);
  }
}
