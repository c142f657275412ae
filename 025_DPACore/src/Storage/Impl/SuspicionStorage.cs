/*
 * Stores occurrences as records in the "occurrences" map, each under a new id drawn from the
 * generator's suspicion-id sequence. EntityStorage does the writing and reading, and it works for
 * any kind of record.
 */
using System;
using DPA.Core.Model.Id;
using DPA.Core.Storage.CollectorStorage;
using DPA.Core.Storage.Impl.Util;
using JetBrains.Serialization;
using JetBrains.Util.PersistentMap;

namespace DPA.Core.Storage.Impl
{
  public class SuspicionStorage : ISuspicionStorage
  {
    public SuspicionStorage(IStorageScope storageScope, IIdGenerator idGenerator)
    {
      Occurrences = new EntityStorage<OccurrenceId, Dal.Occurrence>(
        storageScope.GetMap("occurrences", OccurrenceId.UnsafeMarshaller, BlittableMarshaller<Dal.Occurrence>.Instance, true),
        idGenerator.NextSuspicionId);
    }

    public IEntityStorage<OccurrenceId, Dal.Occurrence> Occurrences { get; }
  }

  /// <summary>Records of one kind in a map of the storage, each under a new id.</summary>
  public sealed class EntityStorage<TId, TEntity> : IEntityStorage<TId, TEntity>
  {
    private readonly IPersistentSortedMap<TId, TEntity> myMap;
    private readonly Func<TId> myNextId;

    public EntityStorage(IPersistentSortedMap<TId, TEntity> map, Func<TId> nextId)
    {
      myMap = map;
      myNextId = nextId;
    }

    /// <summary>
    /// Nothing is deduplicated here, unlike SuspicionCache's tables: persisting the same record
    /// twice gives two ids.
    /// </summary>
    public TId Persist(TEntity entity)
    {
      var id = myNextId();
      myMap[id] = entity;
      return id;
    }

    public TEntity Load(TId id) => myMap[id];
  }
}
