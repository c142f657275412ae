using System;
using JetBrains.Core;
using JetBrains.Profiler.Configuration;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;

namespace JetBrains.DotMemory.Ide.Rider.SolutionComponents
{
  /// <summary>
  /// The solution's memory profiling: a memory configuration is handed to the memory profiler's
  /// launcher, to start its program or to attach to a running process. The IDE is answered with the
  /// start's result.
  /// </summary>
  [SolutionComponent]
  public class DotMemoryComponent
  {
    private readonly MemorySessionLauncher myLauncher;

    public DotMemoryComponent(MemorySessionLauncher launcher)
    {
      myLauncher = launcher;
    }

    public RdTask<Unit> RunProfiling(ProfileConfiguration configuration, bool attach = false)
    {
      try
      {
        return attach ? myLauncher.Attach(configuration) : myLauncher.StartNewSession(configuration);
      }
      catch (Exception e)
      {
        return RdTask<Unit>.Faulted(e);
      }
    }
  }
}
