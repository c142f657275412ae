/*
 * Milestones of one profiling session, from profiler start through core connection, log, snapshot
 * and finish.
 */
namespace JetBrains.dotCover.Ide.Core.Statistics.Model.Interface
{
  public interface IProfilingSessionStatistics
  {
    void ReportProfilerStarted();

    void ReportCoreAlert();

    void ReportCoreConnected();

    void ReportCoreLogDone();

    void ReportCoreSnapshotDone();

    void ReportProfilerFinished();
  }
}
