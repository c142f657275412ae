// Stand-in for the profiler host's RuntimeType: the runtime loaded in a process.
namespace JetBrains.Profiler.Host
{
  public enum RuntimeType
  {
    None,
    CoreCLR,
    Mono,
    Java,
    Python3,
    UnityEditor
  }
}
