// Stand-in for the vendor platform's DaemonProcessKind: what the daemon analyses a file for.
namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public enum DaemonProcessKind
  {
    VISIBLE_DOCUMENT,
    SOLUTION_ANALYSIS,
    OTHER
  }
}
