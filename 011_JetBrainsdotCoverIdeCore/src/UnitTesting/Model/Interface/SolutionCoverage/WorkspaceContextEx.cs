using JetBrains.dotCover.ClientCore.Workspaces.Model.Interface;
using JetBrains.dotCover.Interactive.Core.SnapshotCore.Presenters.Interface;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.SolutionCoverage
{
  public static class WorkspaceContextEx
  {
    /// <summary>
    /// Whether the presented workspace is the solution's coverage, the one that the solution's
    /// workspace controller made and holds among its components.
    /// </summary>
    public static bool IsSolutionCoverageWorkspace(this IWorkspaceContext workspaceContext) =>
      workspaceContext.Workspace.TryGetComponent<ISolutionCoverageWorkspaceController>() != null;
  }
}
