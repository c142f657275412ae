// Stand-in for the profiler's getter of the profiled program's exit code: waits for it at most the
// given time; null when it is not known by then.
using System;

namespace JetBrains.Profiler.Profile
{
  public delegate int? ExitCodeGetter(TimeSpan timeout);
}
