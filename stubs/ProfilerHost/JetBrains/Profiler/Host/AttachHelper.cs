// Stand-in for the profiler host's AttachHelper: lists the processes of this machine that a
// profiler or debugger can attach to, by the runtimes their loaded modules show: .NET (Core)
// processes always, Mono ones when asked, and the others (native, or with a runtime not
// .NET's, or whose modules cannot be read) when native ones are asked for.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using JetBrains.HabitatDetector;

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
          var found = Runtimes(process);
          var runtimes = found.Select(r => r.Type).ToList();
          // A process without a runtime that its modules show is native: its runtime is none.
          var info = new ProcessInfo(process.Id, found.Count == 0 ? new[] { new RuntimeInfo(RuntimeType.None) } : found.ToArray(), Name(process), CommandLine(process.Id), User(process.Id),
            Enum.TryParse(RuntimeInformation.OSArchitecture.ToString(), out JetArchitecture architecture) ? architecture : JetArchitecture.Unknown);
          if (runtimes.Contains(RuntimeType.CoreCLR) || includeMonoVm && runtimes.Contains(RuntimeType.Mono) ||
              includeNative && !runtimes.Contains(RuntimeType.CoreCLR) && !runtimes.Contains(RuntimeType.Mono))
            yield return info;
        }
      }
    }

    // Each runtime once, with the version that the folder of its module names (as the shared
    // runtimes' folders do), if any.
    private static List<RuntimeInfo> Runtimes(Process process)
    {
      try
      {
        return process.Modules.Cast<ProcessModule>()
          .SelectMany(m => ourRuntimeModules.Where(r => m.ModuleName.StartsWith(r.prefix, StringComparison.OrdinalIgnoreCase))
            .Select(r => new RuntimeInfo(r.type, Version.TryParse(Path.GetFileName(Path.GetDirectoryName(m.FileName)), out var version) ? version : null)))
          .GroupBy(r => r.Type).Select(g => g.First()).ToList();
      }
      catch (Exception e) when (e is InvalidOperationException || e is System.ComponentModel.Win32Exception || e is NotSupportedException)
      {
        return new List<RuntimeInfo>();
      }
    }

    private static string Name(Process process)
    {
      try { return process.ProcessName; }
      catch (InvalidOperationException) { return null; }
    }

    // The command line that /proc tells (its arguments end with NULs), where it can be read.
    private static string CommandLine(int processId)
    {
      try { return File.ReadAllText($"/proc/{processId}/cmdline").TrimEnd('\0').Replace('\0', ' '); }
      catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) { return null; }
    }

    // The owner of the process by the real user id that /proc tells, named as /etc/passwd names it.
    private static ProcessUserInfo User(int processId)
    {
      try
      {
        var uid = File.ReadLines($"/proc/{processId}/status").FirstOrDefault(l => l.StartsWith("Uid:"))?.Split('\t', StringSplitOptions.RemoveEmptyEntries).ElementAtOrDefault(1);
        var name = uid == null ? null : File.ReadLines("/etc/passwd").Select(l => l.Split(':')).FirstOrDefault(f => f.Length > 2 && f[2] == uid)?[0];
        return name == null ? null : new ProcessUserInfo(name);
      }
      catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) { return null; }
    }
  }
}
