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
    // The names that another generation of the host's callers give the same runtimes, and the
    // runtimes that the stand-in does not detect.
    NotDotNet = None,
    NetCore = CoreCLR,
    NetFrameworkMono = Mono,
    NetFramework,
    NodeJs
  }
}
