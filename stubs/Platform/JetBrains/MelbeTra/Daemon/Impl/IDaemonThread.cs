// Stand-in for the vendor platform's IDaemonThread: the thread on which the analysis runs.
namespace JetBrains.MelbeTra.Daemon.Impl
{
  public interface IDaemonThread
  {
  }
}
