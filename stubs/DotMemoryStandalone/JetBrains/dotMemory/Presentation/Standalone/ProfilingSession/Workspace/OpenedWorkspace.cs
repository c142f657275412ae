// Stand-in for the memory profiler's standalone application: a workspace open in it, which can be
// closed safely unless its session is profiling.
using JetBrains.dotMemory.Model.Interface;

namespace JetBrains.dotMemory.Presentation.Standalone.ProfilingSession.Workspace
{
  public class OpenedWorkspace
  {
    private readonly WorkspaceOrigin myOrigin;

    public OpenedWorkspace(WorkspaceOrigin origin) => myOrigin = origin;

    public bool CanSafelyCloseSingleTab() => myOrigin.RunningMode.Value != RunningMode.Profile;
  }
}
