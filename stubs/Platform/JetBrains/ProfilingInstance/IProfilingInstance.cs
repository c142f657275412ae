// Stand-in for the vendor platform's IProfilingInstance: a program started under a profiler, by
// the id of its process (null while it is not known).
namespace JetBrains.ProfilingInstance
{
  public interface IProfilingInstance
  {
    int? ProcessId { get; }
  }
}
