using JetBrains.dotCover.Workspace;

namespace JetBrains.dotCover.Interactive.Core.SnapshotCore.WorkspacePresentation.Interface
{
  /// <summary>
  /// The presentations of the open coverage workspaces, by workspace.
  /// </summary>
  public interface IWorkspacePresentationsRegistry
  {
    /// <summary>
    /// Null when the workspace has no presentation.
    /// </summary>
    IWorkspacePresentation TryGetWorkspacePresentation(WorkspaceId workspaceId);
  }
}
