// Stand-in for the vendor platform's model of the process that the IIS Express worker hosts.
namespace JetBrains.Platform.IisExpressHost.Models
{
  public sealed class WorkerProcessInfo
  {
    public WorkerProcessInfo(int processId, int threadId, string platformArchitecture)
    {
      ProcessId = processId;
      ThreadId = threadId;
      PlatformArchitecture = platformArchitecture;
    }

    public int ProcessId { get; }
    public int ThreadId { get; }
    public string PlatformArchitecture { get; }
  }
}
