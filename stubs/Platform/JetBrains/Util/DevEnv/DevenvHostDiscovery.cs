// Stand-in for the vendor platform's DevenvHostDiscovery: the installations of Visual Studio on this
// machine (Windows): the folders of Program Files that hold its IDE (Microsoft Visual Studio\<version
// or year>\<edition>\Common7\IDE\devenv.exe), the version told by the executable's file version.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace JetBrains.Util.DevEnv
{
  public static class DevenvHostDiscovery
  {
    public static IEnumerable<InstalledVs> EnumInstalledVs()
    {
      if (!PlatformUtil.IsRunningUnderWindows) return Enumerable.Empty<InstalledVs>();
      var roots = new[] { Environment.SpecialFolder.ProgramFiles, Environment.SpecialFolder.ProgramFilesX86 }
        .Select(f => Path.Combine(Environment.GetFolderPath(f), "Microsoft Visual Studio")).Where(Directory.Exists).Distinct();
      return roots.SelectMany(root => Directory.EnumerateDirectories(root).SelectMany(Directory.EnumerateDirectories))
        .Select(edition => Path.Combine(edition, "Common7", "IDE"))
        .Where(ide => File.Exists(Path.Combine(ide, "devenv.exe")))
        .Select(ide => new InstalledVs(FileSystemPath.Parse(ide), Version.TryParse(FileVersionInfo.GetVersionInfo(Path.Combine(ide, "devenv.exe")).FileVersion, out var version) ? version : new Version()))
        .ToList();
    }

    /// <summary>An installation of Visual Studio: the folder of its IDE and its version.</summary>
    public sealed class InstalledVs
    {
      public InstalledVs(FileSystemPath installDir, Version version4)
      {
        InstallDir = installDir;
        Version4 = version4;
      }

      public FileSystemPath InstallDir { get; }
      public Version Version4 { get; }
    }
  }
}
