// Stand-in for the profiling engine's StandaloneArgument: a profiled application that the profiler
// starts (or attaches to) on its own.
using JetBrains.Profiler.Configuration.Argument;

namespace JetBrains.Profiler.Windows.Argument
{
  public class StandaloneArgument : IArgument
  {
    public bool ProfileChildProcesses { get; set; }
    public string FileName { get; set; }
    public string Arguments { get; set; }
    public string WorkingDirectory { get; set; }
    public bool UseExternalConsole { get; set; }
  }
}
