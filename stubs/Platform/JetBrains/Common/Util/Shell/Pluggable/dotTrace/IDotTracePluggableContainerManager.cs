// Stand-in for the vendor platform's IDotTracePluggableContainerManager: the manager of the
// performance profiler's pluggable container (its viewer's components), which is not loaded here.
namespace JetBrains.Common.Util.Shell.Pluggable.dotTrace
{
  public interface IDotTracePluggableContainerManager
  {
  }
}
