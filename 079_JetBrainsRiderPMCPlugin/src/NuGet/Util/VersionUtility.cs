/*
 * Parses a NuGet version string, throwing InvalidOperationException with the input when it is not
 * a valid semantic version, rather than returning null.
 */
using System;
using JetBrains.Annotations;
using NuGet.Protocol.Core.Types;
using NuGet.Versioning;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Util
{
  public static class VersionUtility
  {
    [NotNull]
    public static NuGetVersion ParseNuGetVersion([NotNull] string versionString)
    {
      if (!NuGetVersion.TryParse(versionString, out var version))
        throw new InvalidOperationException($"Failed to parse the version string: {versionString} to a valid Semantic version.");
      
      return version;
    }
  }
}
