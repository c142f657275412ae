// Stand-in for the profiler host's AttachHelper: lists the processes of this machine that a
// profiler or debugger can attach to, by the runtimes their loaded modules show: .NET (Core)
// processes always, Mono ones when asked, and the others (native, or with a runtime not
// .NET's, or whose modules cannot be read) when native ones are asked for.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace JetBrains.Profiler.Host
{
  public static class AttachHelper
  {
    private static readonly (string prefix, RuntimeType type)[] ourRuntimeModules =
    {
      ("libcoreclr.", RuntimeType.CoreCLR), ("coreclr.", RuntimeType.CoreCLR),
      ("libmonosgen", RuntimeType.Mono), ("mono-2.0", RuntimeType.Mono),
      ("libjvm.", RuntimeType.Java), ("jvm.", RuntimeType.Java),
      ("libpython3", RuntimeType.Python3), ("python3", RuntimeType.Python3)
    };

    public static IEnumerable<ProcessInfo> GetProcessesToAttach(Windows.SysTools.SysTools sysTools, bool includeNative, bool includeMonoVm)
    {
      foreach (var process in Process.GetProcesses())
      {
        using (process)
        {
          var runtimes = Runtimes(process);
          var info = new ProcessInfo(process.Id, runtimes.Select(t => new RuntimeInfo(t)).ToArray());
          if (runtimes.Contains(RuntimeType.CoreCLR) || includeMonoVm && runtimes.Contains(RuntimeType.Mono) ||
              includeNative && !runtimes.Contains(RuntimeType.CoreCLR) && !runtimes.Contains(RuntimeType.Mono))
            yield return info;
        }
      }
    }

    private static List<RuntimeType> Runtimes(Process process)
    {
      try
      {
        return process.Modules.Cast<ProcessModule>()
          .SelectMany(m => ourRuntimeModules.Where(r => m.ModuleName.StartsWith(r.prefix, StringComparison.OrdinalIgnoreCase)).Select(r => r.type))
          .Distinct().ToList();
      }
      catch (Exception e) when (e is InvalidOperationException || e is System.ComponentModel.Win32Exception || e is NotSupportedException)
      {
        return new List<RuntimeType>();
      }
    }
  }
}
