/*
 * Reports the analysis's usage events by recording each one as a named activity in the usage
 * statistics. The interface lists the events, and the shell component turns each call into one
 * TrackActivity call whose name is either fixed or formatted from the arguments.
 */
using DPA.Core.Session;
using JetBrains.Application;

namespace DPA.Core.ShellComponents
{
  /// <summary>The usage events of the analysis that the IDE reports.</summary>
  public interface IDpaUsagesCollector
  {
    void DpaRunCancelled(ExecutionType executionType, DpaCancelReason reason);
    void IssuesNotificationShown();
    void IssuesFromNotificationOpened();
    void HelpFromNotificationOpened();
  }

  /// <summary>Counts the usage events of the analysis in its usage statistics.</summary>
  [ShellComponent]
  public class DpaUsagesCollector : IDpaUsagesCollector
  {
    private readonly IDpaStatistics myStatistics;

    public DpaUsagesCollector(IDpaStatistics statistics) => myStatistics = statistics;

    /// <summary>
    /// The execution type and the reason are formatted into the name, so each combination of the
    /// two counts as a separate activity.
    /// </summary>
    public void DpaRunCancelled(ExecutionType executionType, DpaCancelReason reason) => myStatistics.TrackActivity($"Run cancelled: {executionType}, {reason}");
    public void IssuesNotificationShown() => myStatistics.TrackActivity("Issues notification shown");
    public void IssuesFromNotificationOpened() => myStatistics.TrackActivity("Issues opened from notification");
    public void HelpFromNotificationOpened() => myStatistics.TrackActivity("Help opened from notification");
  }
}
