// Stand-in for the profiler's handler of the events of a profiling session; they come on the
// profiler's threads.
using JetBrains.Profiler.Host;
using JetBrains.Profiler.Identities;

namespace JetBrains.Profiler.Profile
{
  public interface IProfilerResultsHandler
  {
    void OnHostAlert(AlertEventArgs args);
    void OnCoreAlert(AlertEventArgs args, int processId, string executable);
    void OnCoreConnected(CoreIdentity coreIdentity, ProfileeProcessInfo profileeProcessInfo);
    void OnLogDone(LogDoneEventArgs args, ProfileeProcessInfo processInfo);
    void OnSnapshotDone(SnapshotDoneEventArgs args, ProfileeProcessInfo processInfo);
    void OnProfilingFinished(ExitCodeGetter exitCodeGetter);
  }
}
