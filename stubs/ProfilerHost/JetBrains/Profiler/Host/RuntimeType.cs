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
    UnityEditor,
    // The runtimes that the stand-in does not detect.
    NetFramework,
    NodeJs,
    // The names that another generation of the host's callers give the same runtimes.
    NotDotNet = None,
    NetCore = CoreCLR,
    NetFrameworkMono = Mono
  }
}
