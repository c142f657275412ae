// Stand-in for the vendor platform's DaemonProcessKind: what an analysis runs for.
namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public enum DaemonProcessKind
  {
    VISIBLE_DOCUMENT,
    OTHER,
    GLOBAL_WARNINGS,
    SOLUTION_ANALYSIS
  }
}
