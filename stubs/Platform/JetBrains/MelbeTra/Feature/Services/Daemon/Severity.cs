// Stand-in for the vendor platform's Severity: how strongly a highlighting is shown, from none to
// an error (a severity that is not shown ranks below all that are).
namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public enum Severity
  {
    OFF,
    DO_NOT_SHOW,
    INVISIBLE,
    INFO,
    HINT,
    SUGGESTION,
    WARNING,
    ERROR,
    INVALID_SEVERITY,
    ERROR_OBSOLETE
  }
}
