/*
 * Database project reference that updates itself from the matching protocol reference model
 * through Sync.
 */
using JetBrains.Annotations;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.References;

internal interface IDatabaseProjectReference
{
  void Sync([NotNull] RdDatabaseProjectReference rdDatabaseProjectReference);
}
