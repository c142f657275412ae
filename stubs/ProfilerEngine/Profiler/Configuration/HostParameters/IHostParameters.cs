// Stand-in for the profiling engine's IHostParameters: the parameters of the host (runtime, application kind) that a profiling session starts.
namespace JetBrains.Profiler.Configuration.HostParameters
{
  public interface IHostParameters
  {
  }
}
