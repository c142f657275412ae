// Stand-in for the memory profiler's standalone application: the commands of a workspace's
// profiling session, to take a snapshot and to detach from the profiled process.
using System.Windows.Input;

namespace JetBrains.dotMemory.Presentation.Standalone.ProfilingSession.Workspace
{
  public class ProfilingCommands
  {
    public ProfilingCommands(ICommand getSnapshotCommand, ICommand detachCommand)
    {
      GetSnapshotCommand = getSnapshotCommand;
      DetachCommand = detachCommand;
    }

    public ICommand GetSnapshotCommand { get; }
    public ICommand DetachCommand { get; }
  }
}
