// Stand-in for the coverage core's observer of a profiling session, as the console launcher
// reports it.
namespace JetBrains.dotCover.Core.ProfilerLauncher
{
  public interface IProfilerObserver
  {
    void HandleError(string message);
    void HandleWarning(string message);
    void HandleCoreConnected(string coreName, string caption);
    void HandleLogDone(string logFile);
    void HandleSnapshotDone(string snapshotFile);
    void HandleSessionFinished(int? exitCode);
  }
}
