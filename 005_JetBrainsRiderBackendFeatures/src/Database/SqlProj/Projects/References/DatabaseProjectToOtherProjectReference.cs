/*
 * Keeps the model of a reference from a database project to another project in step with newly
 * read data, using the base class for lifetime and file tracking.
 */
using JetBrains.Annotations;
using JetBrains.Application.FileSystemTracker;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.References;

internal class DatabaseProjectToOtherProjectReference : DatabaseProjectReference<RdDatabaseProjectToOtherProjectReference>
{
    public DatabaseProjectToOtherProjectReference(
        Lifetime lifetime, [NotNull] RdDatabaseProjectToOtherProjectReference rdReference,
        [NotNull] IFileSystemTracker fileSystemTracker) : base(lifetime, rdReference, fileSystemTracker)
    {
    }

    protected override void DoSync(RdDatabaseProjectToOtherProjectReference referenceToSyncWith)
    {
        // Each of the six properties is copied by value into the existing RdReference rather than
        // replacing the object. Subscribers of these viewable properties are notified of each
        // change.
        RdReference.IsVisible.Set(referenceToSyncWith.IsVisible.Value);
        RdReference.IsModelAware.Set(referenceToSyncWith.IsModelAware.Value);
        RdReference.SqlAssemblyName.Set(referenceToSyncWith.SqlAssemblyName.Value);
        RdReference.SqlOwnerName.Set(referenceToSyncWith.SqlOwnerName.Value);
        RdReference.SqlPermissionSet.Set(referenceToSyncWith.SqlPermissionSet.Value);
        RdReference.GenerateSqlClrDdl.Set(referenceToSyncWith.GenerateSqlClrDdl.Value);
    }
}
