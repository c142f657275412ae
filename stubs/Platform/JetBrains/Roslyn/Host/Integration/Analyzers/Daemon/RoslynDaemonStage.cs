// Stand-in for the vendor platform's RoslynDaemonStage: the code-analysis stage that asks the
// analyzer worker.
namespace JetBrains.Roslyn.Host.Integration.Analyzers.Daemon
{
  public class RoslynDaemonStage
  {
  }
}
