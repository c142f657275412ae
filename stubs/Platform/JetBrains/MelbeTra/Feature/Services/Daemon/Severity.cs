// Stand-in for the vendor platform's Severity: how strongly a highlighting is shown, from none to
// an error.
namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public enum Severity
  {
    INFO,
    HINT,
    SUGGESTION,
    WARNING,
    ERROR,
    DO_NOT_SHOW,
    INVALID_SEVERITY
  }
}
