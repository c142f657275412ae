/*
 * Extension helpers over the controller's workspace callback that capture values from the callback
 * in local closures, so a snapshot check or an async action's task reaches the caller.
 */
using System;
using System.Threading.Tasks;
using JetBrains.dotCover.ClientCore.Workspaces.Model.Interface;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.SolutionCoverage;
using JetBrains.dotCover.Workspace;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.SolutionCoverage
{
  public static class SolutionCoverageWorkspaceControllerExtension
  {
    public static bool HasSnapshot(this ISolutionCoverageWorkspaceController controller)
    {
      var result = false;
      // True only when the controller reports running the callback and the snapshot container's
      // value is non-null; otherwise result stays false.
      return controller.TryExecuteWithWorkspace(workspace => result = workspace.SnapshotContainer.Value != null) && result;
    }

    public static Task TryExecuteWithWorkspace(this ISolutionCoverageWorkspaceController controller, Func<IWorkspace, Task> action)
    {
      // Stays null if the callback never runs, and null is then returned.
      Task task = null;
      controller.TryExecuteWithWorkspace(workspace => task = action(workspace));
      return task;
    }

    public static Task TryExecuteWithWorkspace<TComponent>(this ISolutionCoverageWorkspaceController controller, Func<TComponent, Task> action)
    {
      // Resolves the component from the workspace, then reuses the task overload, so it returns
      // null in the same case.
      return TryExecuteWithWorkspace(controller, workspace => action(workspace.GetComponent<TComponent>()));
    }
  }
}
