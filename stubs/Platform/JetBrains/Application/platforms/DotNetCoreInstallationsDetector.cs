// Stand-in for the vendor platform's DotNetCoreInstallationsDetector: finds the .NET
// installations of this machine (DOTNET_ROOT, `dotnet` on PATH, the usual install folders) and
// the SDKs in their `sdk` folders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Util;
using NuGet.Versioning;

namespace JetBrains.Application.platforms
{
  [ShellComponent]
  public class DotNetCoreInstallationsDetector
  {
    public List<IDotNetCoreCli> DetectSdkInstallations(InteractionContext context) => DetectInstallations(context);

    /// <summary>The .NET installations of this machine, each with the SDKs installed beside it.</summary>
    public static List<IDotNetCoreCli> DetectInstallations(InteractionContext context)
    {
      var exeName = OperatingSystem.IsWindows() ? "dotnet.exe" : "dotnet";
      var result = new List<IDotNetCoreCli>();
      var seen = new HashSet<string>(StringComparer.Ordinal);
      foreach (var root in CandidateRoots(exeName))
      {
        var exe = Path.Combine(root, exeName);
        if (!File.Exists(exe)) continue;
        var realExe = new FileInfo(exe).ResolveLinkTarget(true)?.FullName ?? Path.GetFullPath(exe);
        if (!seen.Add(realExe)) continue;
        result.Add(ReadInstallation(realExe, context));
      }
      return result;
    }

    /// <summary>The installation of the `dotnet` executable at the path, with its SDKs, or null where there is none.</summary>
    public static IDotNetCoreCli ReadInstallation(string exe, IInteractionContext context)
    {
      if (!File.Exists(exe)) return null;
      var realExe = new FileInfo(exe).ResolveLinkTarget(true)?.FullName ?? Path.GetFullPath(exe);
      var sdkFolder = Path.Combine(Path.GetDirectoryName(realExe)!, "sdk");
      var sdks = Directory.Exists(sdkFolder)
        ? Directory.GetDirectories(sdkFolder)
          .Where(d => File.Exists(Path.Combine(d, "dotnet.dll")))
          .Select(d => (dir: d, ok: NuGetVersion.TryParse(Path.GetFileName(d), out var version), version))
          .Where(x => x.ok)
          .OrderBy(x => x.version)
          .Select(x => new DotNetCoreSdk(x.version, VirtualFileSystemPath.Parse(x.dir, context)))
          .ToList()
        : new List<DotNetCoreSdk>();
      return new DotNetCoreCli(VirtualFileSystemPath.Parse(realExe, context), sdks);
    }

    private static IEnumerable<string> CandidateRoots(string exeName)
    {
      var dotnetRoot = System.Environment.GetEnvironmentVariable("DOTNET_ROOT");
      if (!string.IsNullOrEmpty(dotnetRoot)) yield return dotnetRoot;
      foreach (var dir in (System.Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator, StringSplitOptions.RemoveEmptyEntries))
        if (File.Exists(Path.Combine(dir, exeName))) yield return dir;
      if (OperatingSystem.IsWindows())
      {
        yield return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles), "dotnet");
        yield return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86), "dotnet");
      }
      else
      {
        yield return "/usr/share/dotnet";
        yield return "/usr/lib/dotnet";
        yield return "/usr/local/share/dotnet";
        yield return "/opt/dotnet";
      }
      yield return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".dotnet");
    }
  }
}
