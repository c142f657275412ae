/*
 * Keeps the list of live workspaces. Each one is added on registration and removed when its
 * lifetime ends, and every access to the list happens under a lock on it.
 */
using System.Collections.Generic;
using JetBrains.dotCover.ClientCore.Workspaces.Model.Interface;
using JetBrains.ProjectModel;

namespace JetBrains.dotCover.ClientCore.Workspaces.Model
{
  [SolutionComponent]
  public class WorkspacesRegistry : IWorkspacesRegistry
  {
    private readonly List<IWorkspace> myWorkspaces = new List<IWorkspace>();

    public IReadOnlyCollection<IWorkspace> Workspaces
    {
      get
      {
        // Returns a copy, so callers can iterate it while workspaces come and go.
        lock (myWorkspaces) return myWorkspaces.ToArray();
      }
    }

    public void Register(IWorkspace workspace)
    {
      lock (myWorkspaces) myWorkspaces.Add(workspace);
      workspace.Lifetime.OnTermination(() =>
      {
        lock (myWorkspaces) myWorkspaces.Remove(workspace);
      });
    }
  }
}
