// Stand-in for the profiling engine's AttachArgument: a running process that the profiler attaches
// to, with the runtime it runs and what the IDE shows for it.
using System;
using JetBrains.Profiler.Configuration.Argument;

namespace JetBrains.Profiler.Windows.Argument
{
  public class AttachArgument : IArgument
  {
    public int ProcessId { get; set; }
    public JetBrains.Profiler.Host.RuntimeType RuntimeType { get; set; }
    public Version RuntimeVersion { get; set; }
    public string DisplayName { get; set; }
    public string DisplayArguments { get; set; }
  }
}
