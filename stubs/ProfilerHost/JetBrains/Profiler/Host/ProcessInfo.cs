// Stand-in for the profiler host's ProcessInfo: a process of this machine with the runtimes loaded
// in it.
namespace JetBrains.Profiler.Host
{
  public sealed class ProcessInfo
  {
    public ProcessInfo(int processId, RuntimeInfo[] runtimes)
    {
      ProcessId = processId;
      Runtimes = runtimes;
    }

    public int ProcessId { get; }
    public RuntimeInfo[] Runtimes { get; }
  }
}
