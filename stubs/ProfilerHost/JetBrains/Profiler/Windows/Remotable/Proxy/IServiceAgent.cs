// Stand-in for the profiler's service agent: a handle to a service that the host runs.
namespace JetBrains.Profiler.Windows.Remotable.Proxy
{
  public interface IServiceAgent<out TService>
  {
    TService Service { get; }
  }
}
