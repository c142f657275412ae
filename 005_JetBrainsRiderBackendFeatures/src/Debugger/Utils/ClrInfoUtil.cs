/*
 * Derives a runtime version from ClrMD's ClrInfo and uses it to pick the matching .NET Core app
 * platform. ToVersion reads desktop versions directly. For Core it parses the version from the
 * name of the directory that holds the runtime module. TryGetBestPlatformInfo sorts the NetCoreApp
 * platforms by runtime version and returns the lowest one at or above that version, falling back
 * to the highest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.platforms;
using JetBrains.ProjectModel.Platforms;
using JetBrains.Util;
using JetBrains.Util.Extension;
using Microsoft.Diagnostics.Runtime;
using ClrFlavor = Microsoft.Diagnostics.Runtime.ClrFlavor;

namespace JetBrains.Rider.Backend.Features.Debugger.Utils
{
  public static class ClrInfoUtil
  {
    [CanBeNull]
    public static RuntimePlatform TryGetBestPlatformInfo([NotNull] this IEnumerable<RuntimePlatform> platforms,
      [NotNull] ClrInfo clrInfo)
    {
      var netCoreApps = platforms.Where(x => x.FrameworkIdentifier == FrameworkIdentifier.NetCoreApp).ToArray();
      if (netCoreApps.IsEmpty())
        return null;

      // Example: with platforms 3.1.0, 5.0.0 and 6.0.0, runtime 5.0.0 picks 5.0.0, runtime 7.0.0
      // falls back to 6.0.0, and an unknown version also gives 6.0.0.
      netCoreApps.Sort((x, y) => x.RuntimeVersion.Version.CompareTo(y.RuntimeVersion.Version));
      var version = clrInfo.ToVersion();
      if (version == null)
        return netCoreApps.Last();
      return netCoreApps.FirstOrDefault(x => x.RuntimeVersion.Version >= version) ?? netCoreApps.Last();
    }


    [CanBeNull]
    public static Version ToVersion([NotNull] this ClrInfo clrInfo)
    {
      switch (clrInfo.Flavor)
      {
        case ClrFlavor.Desktop:
        {
          var version = clrInfo.Version;
          return new Version(version.Major, version.Minor, version.Revision, version.Revision);
        }
        case ClrFlavor.Core:
        {
          // The version is the name of the module's directory, e.g. a module under
          // ".../Microsoft.NETCore.App/6.0.5/" gives "6.0.5".
          var path = FileSystemPathEx.PathWithCurrentPlatformSeparators(
            FileSystemPath.TryParse(clrInfo.ModuleInfo.FileName).Directory);
          var pathSeparator = FileSystemDefinition.GetPathSeparator(InteractionContext.SolutionContext);
          var firstIndexOf = path.LastIndexOf(pathSeparator, StringComparison.Ordinal);
          // With no separator there is no directory name to read, so the version is unknown.
          if (firstIndexOf == -1 || firstIndexOf >= path.Length)
            return null;
          var versionString = path.Substring(firstIndexOf + 1);
          if (Version.TryParse(versionString, out var version))
            return version;
          // Version directories can have suffixes like "5.0.0-preview.5.20278.1"

          var split = versionString.Split(new[] {'.'}, StringSplitOptions.RemoveEmptyEntries);
          if (split.Length < 1 || !Int32.TryParse(split[0], out var major))
            return null;
          if (split.Length < 2 || !Int32.TryParse(split[1], out var minor))
            return new Version(major, 0);
          if (split.Length < 3 || !Int32.TryParse(split[2], out var patch))
            return new Version(major, minor);
          if (split.Length < 4 || !Int32.TryParse(split[3], out var build))
            return new Version(major, minor, patch);

          return new Version(major, minor, patch, build);
        }
        default:
          // Any flavor other than Desktop and Core throws instead of returning null.
          throw new InvalidOperationException($"Unknown ClrFlavor {clrInfo.Flavor}");
      }
    }
  }
}
