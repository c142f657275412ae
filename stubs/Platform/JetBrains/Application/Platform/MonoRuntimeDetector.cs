// Stand-in for the vendor platform's MonoRuntimeDetector: finds Mono installations in their usual
// folders and on PATH.
using System;
using System.Collections.Generic;
using System.IO;
using JetBrains.Util;

namespace JetBrains.Application.Platform
{
  [ShellComponent]
  public class MonoRuntimeDetector
  {
    public IReadOnlyList<MonoRuntime> DetectMonoRuntimes() => DetectWellKnownMonoRuntimes();

    public static List<MonoRuntime> DetectWellKnownMonoRuntimes()
    {
      var exeName = OperatingSystem.IsWindows() ? "mono.exe" : "mono";
      var binFolders = new List<string>();
      binFolders.AddRange((System.Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator, StringSplitOptions.RemoveEmptyEntries));
      if (OperatingSystem.IsWindows())
        binFolders.Add(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles), "Mono", "bin"));
      else
        binFolders.AddRange(new[] { "/usr/bin", "/usr/local/bin", "/Library/Frameworks/Mono.framework/Versions/Current/bin" });

      var result = new List<MonoRuntime>();
      var seen = new HashSet<string>(StringComparer.Ordinal);
      foreach (var bin in binFolders)
      {
        var exe = Path.Combine(bin, exeName);
        if (!File.Exists(exe)) continue;
        var realExe = new FileInfo(exe).ResolveLinkTarget(true)?.FullName ?? Path.GetFullPath(exe);
        if (!seen.Add(realExe)) continue;
        var root = Path.GetDirectoryName(Path.GetDirectoryName(realExe));
        result.Add(new MonoRuntime(VirtualFileSystemPath.Parse(root, InteractionContext.Local), VirtualFileSystemPath.Parse(realExe, InteractionContext.Local)));
      }
      return result;
    }
  }
}
