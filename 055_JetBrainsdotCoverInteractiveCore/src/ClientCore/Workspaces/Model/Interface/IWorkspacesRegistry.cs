using System.Collections.Generic;

namespace JetBrains.dotCover.ClientCore.Workspaces.Model.Interface
{
  /// <summary>
  /// The coverage workspaces open in the solution.
  /// </summary>
  public interface IWorkspacesRegistry
  {
    IReadOnlyCollection<IWorkspace> Workspaces { get; }

    /// <summary>
    /// The workspace is one of the open ones until its lifetime ends.
    /// </summary>
    void Register(IWorkspace workspace);
  }
}
