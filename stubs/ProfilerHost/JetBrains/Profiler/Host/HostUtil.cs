// Stand-in for the profiler's HostUtil: the host of a session's host parameters. This machine's
// host lists its processes; the profiling engine itself is native and not here, so profiling
// refuses with that reason.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Configuration.HostParameters;
using JetBrains.Util;

namespace JetBrains.Profiler.Host
{
  public static class HostUtil
  {
    public static IHost CreateHost(IHostParameters parameters, Lifetime lifetime, IHostManager hostManager) => new LocalHost();

    private sealed class LocalHost : IHost
    {
      // The profiler's host profiles .NET and Node.js: a runtime other than these (Java, Python) is
      // not .NET's to its callers.
      public IEnumerable<ProcessInfo> GetProcessesToAttach(bool includeNative) =>
        AttachHelper.GetProcessesToAttach(new Windows.SysTools.SysTools(), includeNative, true)
          .Select(p => new ProcessInfo(p.ProcessId, p.Runtimes.Select(r => r.Type is RuntimeType.Java or RuntimeType.Python3 ? new RuntimeInfo(RuntimeType.NotDotNet) : r).ToArray(),
            p.Name, p.CommandLine, p.UserInfo, p.Architecture));

      public IEnumerable<ProcessInfo> GetProcessesToAttach(bool includeSelf, bool includeRunningEverywhere) =>
        AttachHelper.GetProcessesToAttach(new Windows.SysTools.SysTools(), false, true)
          .Where(process => includeSelf || process.ProcessId != Environment.ProcessId);

      public void Profile(ProfileConfiguration configuration, FileSystemPath sessionFolder) =>
        throw new NotSupportedException($"The profiling engine is not here: cannot profile {configuration.Argument?.GetType().Name} into {sessionFolder}");
    }
  }
}
