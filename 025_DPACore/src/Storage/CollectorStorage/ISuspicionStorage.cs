using DPA.Core.Model.Id;

namespace DPA.Core.Storage.CollectorStorage
{
  /// <summary>Stored records of one kind, each under its id.</summary>
  public interface IEntityStorage<TId, TEntity>
  {
    TId Persist(TEntity entity);
    TEntity Load(TId id);
  }

  /// <summary>What the suspicions of the sessions leave behind: their occurrences.</summary>
  public interface ISuspicionStorage
  {
    IEntityStorage<OccurrenceId, Dal.Occurrence> Occurrences { get; }
  }
}
