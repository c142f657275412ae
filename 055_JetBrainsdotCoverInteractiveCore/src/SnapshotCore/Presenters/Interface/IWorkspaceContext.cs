using JetBrains.dotCover.ClientCore.Workspaces.Model.Interface;

namespace JetBrains.dotCover.Interactive.Core.SnapshotCore.Presenters.Interface
{
  /// <summary>
  /// The workspace whose snapshot a presentation shows.
  /// </summary>
  public interface IWorkspaceContext
  {
    IWorkspace Workspace { get; }
  }
}
