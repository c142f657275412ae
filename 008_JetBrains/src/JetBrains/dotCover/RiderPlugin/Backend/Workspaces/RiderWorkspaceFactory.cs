using JetBrains.DataFlow;
using JetBrains.dotCover.Interactive.Core.SnapshotCore.WorkspacePresentation.Interface;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.dotCover.RiderPlugin.Backend.Workspaces
{
  /// <summary>
  /// Makes the IDE's model of a workspace's presentation, for as long as the lifetime lasts: it has a
  /// snapshot while the presentation shows one.
  /// </summary>
  [SolutionComponent]
  public class RiderWorkspaceFactory
  {
    public RdDotCoverWorkspace CreateRiderWorkspace(Lifetime lifetime, IWorkspacePresentation presentation)
    {
      var workspace = new RdDotCoverWorkspace();
      workspace.Snapshot.Value = null;
      presentation.GetComponent<ISnapshotPresentationProvider>().SnapshotPresentationContainer.WhenNotNull(lifetime, (snapshotLifetime, _) =>
      {
        workspace.Snapshot.Value = new RdDotCoverSnapshot();
        snapshotLifetime.OnTermination(() => workspace.Snapshot.Value = null);
      });
      return workspace;
    }
  }
}
