/*
 * Reports solution-level DPA events to IDpaStatistics as plain activities. Issue events other than
 * IssueCallStackOpened go through TrackActivityOnce, so each is reported at most once per
 * instance. ETW, suspended-session, session and process-monitoring events are reported on every
 * call. All reporting shares one IDpaStatistics instance supplied at construction.
 */
using DPA.Core.ShellComponents;
using DPA.Core.Session;
using JetBrains.Annotations;
using JetBrains.ProjectModel;

namespace DPA.Core.SolutionComponents
{
  [SolutionComponent]
  public class DpaSolutionStatistics : ISolutionStatistics
  {
    private readonly IDpaStatistics myDpaStatistics;

    /// <summary>
    /// Per-event "already reported" flags. Each starts false, is set by the first report and is
    /// never cleared, so later calls for that event do nothing.
    /// </summary>
    private bool myIssuesShownInStatusBarAlreadyReported;
    private bool myUIShownWithIssuesDetectedAlreadyReported;

    private bool myIssuesActualAlreadyReported;
    private bool myIssuesOverThreshold;
    private bool myIssuesNotFiltered;
    private bool myIssuesNotExcluded;
    private bool myIssuesSuppressed;
    private bool myIssuesNotSuppressed;

    public DpaSolutionStatistics([NotNull] IDpaStatistics dpaStatistics)
    {
      myDpaStatistics = dpaStatistics;
    }

    public void IssuesShownInStatusBar()
    {
      TrackActivityOnce(ref myIssuesShownInStatusBarAlreadyReported, "Issues shown in status bar");
    }

    public void UIShownWithIssuesDetected()
    {
      TrackActivityOnce(ref myUIShownWithIssuesDetectedAlreadyReported, "UI shown with issues detected");
    }

    /// <summary>
    /// Unlike the other issue events, this one has no flag, so each opening of a call stack adds
    /// one activity.
    /// </summary>
    public void IssueCallStackOpened()
    {
      myDpaStatistics.TrackActivity("Issue call stack opened");
    }

    public void IssueActual()
    {
      TrackActivityOnce(ref myIssuesActualAlreadyReported, "IssuesActual");
    }

    public void IssueOverThreshold()
    {
      TrackActivityOnce(ref myIssuesOverThreshold, "IssuesOverThreshold");
    }

    public void IssueNotFiltered()
    {
      TrackActivityOnce(ref myIssuesNotFiltered, "IssuesNotFiltered");
    }

    public void IssueNotExcluded()
    {
      TrackActivityOnce(ref myIssuesNotExcluded, "IssuesNotExcluded");
    }

    public void IssuesSuppressed()
    {
      TrackActivityOnce(ref myIssuesSuppressed, "IssuesSuppressed");
    }

    public void IssuesNotSuppressed()
    {
      TrackActivityOnce(ref myIssuesNotSuppressed, "IssuesNotSuppressed");
    }
    
    /// <summary>
    /// From here on no flag is used; every call reports one activity with the id shown.
    /// </summary>
    public void EtwHostRunning()
    {
      myDpaStatistics.TrackActivity("EtwHostRunning");
    }

    public void EtwStartedManually()
    {
      myDpaStatistics.TrackActivity("EtwStartedManually");
    }

    public void SuspendedSessionInitiated()
    {
      myDpaStatistics.TrackActivity("SuspendedInit");
    }

    public void SuspendedSessionNotFiltered()
    {
      myDpaStatistics.TrackActivity("SuspendedSessionNotFiltered");
    }

    public void SuspendedSessionStarted()
    {
      myDpaStatistics.TrackActivity("SuspendedStart");
    }

    public void SessionInitiated()
    {
      myDpaStatistics.TrackActivity("SessionInit");
    }

    public void SessionStarting()
    {
      myDpaStatistics.TrackActivity("SessionStarting");
    }

    public void SessionFailed()
    {
      myDpaStatistics.TrackActivity("SessionFailed");
    }

    public void SessionStarted()
    {
      myDpaStatistics.TrackActivity("SessionStarted");
    }

    public void RootProcessMonitoringInitiated()
    {
      myDpaStatistics.TrackActivity("RootInit");
    }

    public void RootProcessMonitoringStarted()
    {
      myDpaStatistics.TrackActivity("RootStarted");
    }

    public void RootProcessFound()
    {
      myDpaStatistics.TrackActivity("RootFound");
    }

    public void RootSessionEnabled()
    {
      myDpaStatistics.TrackActivity("RootSessionEnabled");
    }

    public void ChildProcessFound()
    {
      myDpaStatistics.TrackActivity("ChildProcessFound");
    }

    public void ChildProcessNotFiltered()
    {
      myDpaStatistics.TrackActivity("ChildProcessNotFiltered");
    }

    public void ChildSessionEnabled()
    {
      myDpaStatistics.TrackActivity("ChildSessionEnabled");
    }


    /// <summary>
    /// The flag is set only after TrackActivity returns. If reporting throws, the flag stays false
    /// and the next call retries. For example, the first IssueNotFiltered reports
    /// "IssuesNotFiltered" and sets myIssuesNotFiltered, and a second call returns at once.
    /// </summary>
    private void TrackActivityOnce(ref bool flag, string id)
    {
      if (flag) return;
      
      myDpaStatistics.TrackActivity(id);
      flag = true;
    }
  }
}
