// Stand-in for the vendor platform's DaemonState: where the analysis of a document is.
namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public enum DaemonState
  {
    Idle,
    Preview,
    Running,
    Error,
    IncompleteWithError
  }
}
