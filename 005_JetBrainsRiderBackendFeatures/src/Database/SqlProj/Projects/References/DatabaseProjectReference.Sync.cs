using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.References
{
  internal abstract partial class DatabaseProjectReference<TRd>
  {
    /// <summary>A reference of another kind than this one's is not synced.</summary>
    public void Sync(RdDatabaseProjectReference rdDatabaseProjectReference)
    {
      if (rdDatabaseProjectReference is TRd referenceToSyncWith)
        DoSync(referenceToSyncWith);
    }
  }
}
