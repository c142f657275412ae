/*
 * Keeps protocol-side database project references in step with their source values and relays file
 * changes to them. The generic base stores the protocol reference and, for each non-null file
 * tracker session it exposes, subscribes to changes of that session's file and reports them
 * through FileChanged. Each subclass implements DoSync by copying every property of a given
 * reference of the same kind into the stored one. The artifact and database-project kinds copy the
 * same four SQLCMD and dependency properties, while the assembly kind copies its own six assembly
 * properties.
 */
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;
using JetBrains.Application.FileSystemTracker;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.References
{
  internal abstract partial class DatabaseProjectReference<TRd> : IDatabaseProjectReference
    where TRd : RdDatabaseProjectReference
  {
    /// <summary>
    /// The protocol model this wrapper owns and writes into; DoSync always updates this instance,
    /// never the argument.
    /// </summary>
    protected readonly TRd RdReference;

    /// <summary>
    /// Overrides copy each property value from the argument into RdReference, so after a call both
    /// objects hold equal values.
    /// </summary>
    protected abstract void DoSync([NotNull] TRd referenceToSyncWith);

    protected DatabaseProjectReference(Lifetime referenceLifetime, [NotNull] TRd rdReference,
      [NotNull] IFileSystemTracker fileSystemTracker)
    {
      RdReference = rdReference;

      // ViewNotNull runs the handler for each non-null session, with a lifetime that ends when the
      // session is replaced or cleared or the reference lifetime ends.
      RdReference.FileTrackerSession.ViewNotNull(referenceLifetime, (sessionLifetime, session) =>
      {
        var path = VirtualFileSystemPath.Parse(session.PathToFile, InteractionContext.SolutionContext);
        // Bound to the session lifetime, so the file watch is dropped together with the session
        // and never outlives it.
        fileSystemTracker.AdviseFileChanges(sessionLifetime, path, _ => { session.FileChanged(); });
      });
    }
  }

  internal class DatabaseProjectToArtifactReference : DatabaseProjectReference<RdDatabaseProjectToArtifactReference>
  {
    public DatabaseProjectToArtifactReference(Lifetime lifetime,
      [NotNull] RdDatabaseProjectToArtifactReference rdReference, [NotNull] IFileSystemTracker fileSystemTracker) :
      base(lifetime, rdReference, fileSystemTracker)
    {
    }

    protected override void DoSync(RdDatabaseProjectToArtifactReference referenceToSyncWith)
    {
      // Values are copied one property at a time, so observers of RdReference may see a partly
      // updated reference between these calls.
      RdReference.DatabaseSqlCmdVariable.Set(referenceToSyncWith.DatabaseSqlCmdVariable.Value);
      RdReference.ServerSqlCmdVariable.Set(referenceToSyncWith.ServerSqlCmdVariable.Value);
      RdReference.DatabaseVariableLiteralValue.Set(referenceToSyncWith.DatabaseVariableLiteralValue.Value);
      RdReference.SuppressMissingDependenciesErrors.Set(referenceToSyncWith.SuppressMissingDependenciesErrors.Value);
    }
  }

  internal class DatabaseProjectToAssemblyReference : DatabaseProjectReference<RdDatabaseProjectToAssemblyReference>
  {
    public DatabaseProjectToAssemblyReference(Lifetime lifetime,
      [NotNull] RdDatabaseProjectToAssemblyReference rdReference, [NotNull] IFileSystemTracker fileSystemTracker) :
      base(lifetime, rdReference, fileSystemTracker)
    {
    }

    protected override void DoSync(RdDatabaseProjectToAssemblyReference referenceToSyncWith)
    {
      RdReference.IsVisible.Set(referenceToSyncWith.IsVisible.Value);
      RdReference.IsModelAware.Set(referenceToSyncWith.IsModelAware.Value);
      RdReference.SqlAssemblyName.Set(referenceToSyncWith.SqlAssemblyName.Value);
      RdReference.SqlOwnerName.Set(referenceToSyncWith.SqlOwnerName.Value);
      RdReference.SqlPermissionSet.Set(referenceToSyncWith.SqlPermissionSet.Value);
      RdReference.GenerateSqlClrDdl.Set(referenceToSyncWith.GenerateSqlClrDdl.Value);
    }
  }

  internal class DatabaseProjectToDatabaseProjectReference : DatabaseProjectReference<RdDatabaseProjectToDatabaseProjectReference>
  {
    public DatabaseProjectToDatabaseProjectReference(Lifetime lifetime,
      [NotNull] RdDatabaseProjectToDatabaseProjectReference rdReference, [NotNull] IFileSystemTracker fileSystemTracker) :
      base(lifetime, rdReference, fileSystemTracker)
    {
    }

    protected override void DoSync(RdDatabaseProjectToDatabaseProjectReference referenceToSyncWith)
    {
      RdReference.DatabaseSqlCmdVariable.Set(referenceToSyncWith.DatabaseSqlCmdVariable.Value);
      RdReference.ServerSqlCmdVariable.Set(referenceToSyncWith.ServerSqlCmdVariable.Value);
      RdReference.DatabaseVariableLiteralValue.Set(referenceToSyncWith.DatabaseVariableLiteralValue.Value);
      RdReference.SuppressMissingDependenciesErrors.Set(referenceToSyncWith.SuppressMissingDependenciesErrors.Value);
    }
  }
}
