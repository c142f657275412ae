// Stand-in for the profiler host's user of a process.
namespace JetBrains.Profiler.Host
{
  public sealed class ProcessUserInfo
  {
    public ProcessUserInfo(string name) { Name = name; }
    public string Name { get; }
  }
}
