// Stand-in for the vendor platform's RiderTargetFrameworkProvider: the versions of a framework whose
// reference assemblies are installed (the `v<version>` folders of the framework under the reference
// assembly roots of this machine: Windows' Reference Assemblies, Mono's xbuild frameworks), and
// those as target frameworks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.platforms;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.NuGet.TargetFrameworks
{
  [ShellComponent]
  public class RiderTargetFrameworkProvider
  {
    private static IEnumerable<string> Roots()
    {
      var programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
      if (!string.IsNullOrEmpty(programFiles)) yield return Path.Combine(programFiles, "Reference Assemblies", "Microsoft", "Framework");
      yield return "/usr/lib/mono/xbuild-frameworks";
      yield return "/Library/Frameworks/Mono.framework/Versions/Current/lib/mono/xbuild-frameworks";
    }

    /// <summary>The installed versions (as "v4.8") between min and max, newest first.</summary>
    public IEnumerable<string> GetVersions(bool onlyInstalled, FrameworkIdentifier identifier, Version min, Version max)
    {
      return Roots().Select(root => Path.Combine(root, identifier.Name)).Where(Directory.Exists)
        .SelectMany(Directory.GetDirectories)
        .Select(Path.GetFileName)
        .Where(name => name.StartsWith("v") && Version.TryParse(name.Substring(1), out var version) && version >= min && version <= max)
        .Distinct()
        .OrderByDescending(name => Version.Parse(name.Substring(1)))
        .ToList();
    }

    /// <summary>The installed target frameworks of the given frameworks (as MonoAndroid,Version=v13.0), newest first.</summary>
    public IReadOnlyList<TargetFrameworkId> GetAvailableTargetFrameworks(bool includeFutures, params FrameworkIdentifier[] platforms)
    {
      return platforms.SelectMany(platform => GetVersions(true, platform, new Version(0, 0), new Version(int.MaxValue, 0))
          .Select(version => TargetFrameworkId.Create(platform.Name, Version.Parse(version.Substring(1)))))
        .ToList();
    }
  }
}
