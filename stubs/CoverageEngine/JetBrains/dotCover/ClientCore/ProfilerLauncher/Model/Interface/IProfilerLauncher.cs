// Stand-in for the coverage core's profiler launcher: starts a program under coverage and reports
// the session's events to the handler, on the launcher's threads.
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Progress;
using JetBrains.Profiler.Profile;
using JetBrains.ProfilingInstance;

namespace JetBrains.dotCover.ClientCore.ProfilerLauncher.Model.Interface
{
  public interface IProfilerLauncher
  {
    IProfilingInstance StartProfiling(ProfilingConfiguration configuration, IProfilerResultsHandler handler,
      [CanBeNull] IProgressIndicator progress, [CanBeNull] IDictionary<string, string> environment, [CanBeNull] string logFolder);
  }
}
