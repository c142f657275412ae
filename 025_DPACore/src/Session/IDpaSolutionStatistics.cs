/*
 * Declares solution-level events to report. These cover issue display and how issues fared under
 * thresholds, filters, exclusions and suppression. They also cover ETW host and suspended-session
 * steps, session startup outcomes, and root and child process monitoring.
 */
namespace DPA.Core.Session
{
  public interface IDpaSolutionStatistics
  {
    void IssuesShownInStatusBar();
    void UIShownWithIssuesDetected();
    void IssueCallStackOpened();
    void IssueActual();
    void IssueOverThreshold();
    void IssueNotFiltered();
    void IssueNotExcluded();
    void IssuesSuppressed();
    void IssuesNotSuppressed();
    
    /// <summary>
    /// The members below describe session and process-monitoring progress rather than issues.
    /// </summary>
    void EtwHostRunning();
    void EtwStartedManually();
    void SuspendedSessionInitiated();

    void SuspendedSessionNotFiltered();

    void SuspendedSessionStarted();

    void SessionInitiated();
    void SessionStarting();
    void SessionFailed();
    void SessionStarted();

    void RootProcessMonitoringInitiated();
    void RootProcessMonitoringStarted();
    void RootProcessFound();
    void RootSessionEnabled();
    void ChildProcessFound();
    void ChildProcessNotFiltered();
    void ChildSessionEnabled();
  }
}
