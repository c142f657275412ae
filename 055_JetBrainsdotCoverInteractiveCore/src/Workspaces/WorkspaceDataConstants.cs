using JetBrains.Application.DataContext;
using JetBrains.dotCover.Workspace;

namespace JetBrains.dotCover.Interactive.Core.Workspaces
{
  /// <summary>
  /// The data about coverage workspaces that a data context holds.
  /// </summary>
  public static class WorkspaceDataConstants
  {
    /// <summary>
    /// The workspace of the coverage view that has the focus.
    /// </summary>
    public static readonly DataConstant<WorkspaceId> FocusedWorkspaceId = new DataConstant<WorkspaceId>("FocusedWorkspaceId");
  }
}
