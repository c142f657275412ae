// Stand-in for the vendor platform's LifetimeTerminationTimeoutKind: how long a terminating
// lifetime waits for the executions that run under it.
namespace JetBrains.Lifetimes
{
  public enum LifetimeTerminationTimeoutKind
  {
    Default,
    WaitForeverAndReportNotification,
    FailFast
  }
}
