// Stand-in for the vendor platform's Severity: how severe a highlighted problem is.
namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public enum Severity
  {
    INVALID_SEVERITY,
    DO_NOT_SHOW,
    HINT,
    SUGGESTION,
    INFO,
    WARNING,
    ERROR
  }
}
