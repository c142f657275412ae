// Stand-in for the vendor platform's DaemonProcessKind: why the code analysis of a file runs.
namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public enum DaemonProcessKind
  {
    VISIBLE_DOCUMENT,
    OTHER
  }
}
