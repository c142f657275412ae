// Stand-in for the profiler's host manager: the hosts (this machine's, remote ones) that profiling
// sessions run on. Only this machine's host is here.
namespace JetBrains.Profiler.Host
{
  public interface IHostManager
  {
  }
}
