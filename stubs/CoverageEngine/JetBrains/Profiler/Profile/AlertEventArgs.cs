// Stand-in for the profiler's alert: a message of the profiler's host or of a core, with its
// severity and, where known, what it comes from.
using JetBrains.Profiler.Identities;

namespace JetBrains.Profiler.Profile
{
  public sealed class AlertEventArgs
  {
    public AlertEventArgs(AlertSeverity severity, string message, IIdentity identity = null)
    {
      Severity = severity;
      Message = message;
      Identity = identity;
    }

    public AlertSeverity Severity { get; }
    public string Message { get; }
    public IIdentity Identity { get; }
  }
}
