// Stand-in for the memory profiler's standalone application: what a workspace is opened from, a
// profiling configuration, with the state of its session (its running mode, and whether its
// commands are ready). The profiling session itself is the application's and not here.
using JetBrains.dotMemory.Model.Interface;
using JetBrains.Profiler.Configuration;

namespace JetBrains.dotMemory.Presentation.Standalone.ProfilingSession.Workspace
{
  public class WorkspaceOrigin
  {
    public WorkspaceOrigin(ProfileConfiguration configuration) => Configuration = configuration;

    public ProfileConfiguration Configuration { get; }
    public WorkspaceProperty<RunningMode> RunningMode { get; } = new WorkspaceProperty<RunningMode>(Model.Interface.RunningMode.Idle);
    public WorkspaceProperty<(bool, ProfilingCommands)> CommandsAreReady { get; } = new WorkspaceProperty<(bool, ProfilingCommands)>((false, null));
  }
}
