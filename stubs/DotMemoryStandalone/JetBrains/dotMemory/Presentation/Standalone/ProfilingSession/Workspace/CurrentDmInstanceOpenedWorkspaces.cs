// Stand-in for the memory profiler's standalone application: the workspaces open in this instance
// of it, by their folders. The application opens them; none is opened here.
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.dotMemory.Presentation.Standalone.ProfilingSession.Workspace
{
  public class CurrentDmInstanceOpenedWorkspaces
  {
    private readonly Dictionary<FileSystemPath, OpenedWorkspace> myWorkspaces = new Dictionary<FileSystemPath, OpenedWorkspace>();

    public bool TryGetWorkspace(FileSystemPath path, out OpenedWorkspace workspace) => myWorkspaces.TryGetValue(path, out workspace);
  }
}
