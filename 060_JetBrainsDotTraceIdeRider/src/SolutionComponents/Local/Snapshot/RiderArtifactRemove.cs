/*
 * Before a recent snapshot is deleted, asks the Rider snapshot manager to close that snapshot,
 * identified by its index file path.
 */
using JetBrains.Annotations;
using JetBrains.Application.Extensibility.Pluggable.DynamicSingleton;
using JetBrains.Application.Parts;
using JetBrains.Common.SnapshotManagement;
using JetBrains.Common.Util.Shell.Pluggable.dotTrace;
using JetBrains.DotTrace.Ide.Core.Common.Interfaces;
using JetBrains.ProjectModel;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.Snapshot;

[SolutionComponent(Instantiation.ContainerAsyncPrimaryThread)]
public class RiderArtifactRemove : IIdePrepareSnapshotRemove
{
  private PluggableComponentProvider<IDotTracePluggableContainerManager, RiderDotTraceSnapshotManager> mySnapshotManager;

  public RiderArtifactRemove([NotNull] PluggableComponentProvider<IDotTracePluggableContainerManager, RiderDotTraceSnapshotManager> snapshotManager)
  {
    mySnapshotManager = snapshotManager;
  }

  public void BeforeDeleteSnapshot([NotNull] IRecentSnapshot snapshot)
  {
    // The manager is resolved through the pluggable provider on every call rather than once in the
    // constructor.
    var manager = mySnapshotManager.Component.Value;
    // When the provider has no manager, Value is null and no close is attempted.
    manager?.TryCloseSnapshot(snapshot.IndexFilePath.Value);
  }
}
