using System;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;

namespace JetBrains.dotCover.ClientCore.Workspaces.Model.Interface
{
  /// <summary>
  /// Holds the workspace of the solution's coverage, the one the coverage of test runs goes to.
  /// </summary>
  public interface ISolutionCoverageWorkspaceController
  {
    /// <summary>
    /// Fires with each workspace that the controller binds to, when it binds to it.
    /// </summary>
    ISignal<IWorkspace> BoundToWorkspace { get; }

    /// <summary>
    /// Runs the action with the bound workspace; false, without running it, when there is none.
    /// </summary>
    bool TryExecuteWithWorkspace(Action<IWorkspace> action);

    /// <summary>
    /// The task of the function with the bound workspace; the default value when there is none.
    /// </summary>
    Task<T> TryExecuteWithWorkspace<T>(Func<IWorkspace, Task<T>> function);
  }
}
