using JetBrains.Application.Components;
using JetBrains.DataFlow;

namespace JetBrains.dotCover.Interactive.Core.SnapshotCore.WorkspacePresentation.Interface
{
  /// <summary>
  /// The presentation of the workspace's snapshot, a component of the workspace's presentation.
  /// </summary>
  public interface ISnapshotPresentationProvider
  {
    /// <summary>
    /// The container of the snapshot's presentation components; null while the workspace has no
    /// snapshot.
    /// </summary>
    IProperty<ComponentContainer> SnapshotPresentationContainer { get; }
  }
}
