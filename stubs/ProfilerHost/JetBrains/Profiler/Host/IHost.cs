// Stand-in for the profiler's host: the machine a profiling session runs on, its processes, and the
// profiling engine that profiles a configuration there.
using System.Collections.Generic;
using JetBrains.Profiler.Configuration;
using JetBrains.Util;

namespace JetBrains.Profiler.Host
{
  public interface IHost
  {
    IEnumerable<ProcessInfo> GetProcessesToAttach(bool includeNative);

    /// <summary>The processes to attach to, this one among them when asked; the host lists this machine's only.</summary>
    IEnumerable<ProcessInfo> GetProcessesToAttach(bool includeSelf, bool includeRunningEverywhere);

    /// <summary>Profiles the configuration, writing the session's snapshots to the folder.</summary>
    void Profile(ProfileConfiguration configuration, FileSystemPath sessionFolder);
  }
}
