/*
 * Lenient parsers for NuGet versions, ranges and frameworks that fall back to a default instead of
 * failing, plus a path helper that, off Windows, resolves existing absolute paths to their final
 * name.
 */
using System;
using JetBrains.Annotations;
using JetBrains.ProjectModel.NuGet.Common;
using JetBrains.Util;
using JetBrains.Util.Logging;
using NuGet.Frameworks;
using NuGet.Versioning;

namespace JetBrains.Rider.Backend.Features.NuGet.Cache
{
  public static class Utils
  {
    public static NuGetVersion NuGetVersionSafeParse(string version)
    {
      version = version.Trim('\r', '\n', ' ');
      if (NuGetVersion.TryParse(version, out var result))
        return result;
      // A range such as "[1.2,2.0)" yields its lower bound 1.2, and a range with only an upper
      // bound yields that bound.
      if (VersionRange.TryParse(version, out var range))
      {
        if (range.MinVersion != null)
          return range.MinVersion;
        if (range.MaxVersion != null)
          return range.MaxVersion;
      }

      // Empty text after trimming defaults to 1.0.0, while other unparsable text becomes an
      // invalid-version value that keeps the original string.
      if (String.IsNullOrEmpty(version))
        return NuGetVersion.Parse("1.0.0");

      return new NuGetInvalidVersion(version);
    }

    public static VersionRange VersionRangeSafeParse(string version)
    {
      if (VersionRange.TryParse(version, out var range))
        return range;

      // Unparsable range text matches every version.
      return VersionRange.All;
    }

    [CanBeNull]
    public static NuGetFramework NuGetFrameworkSafeParse(string framework)
    {
      try
      {
        return NuGetFramework.Parse(framework);
      }
      catch (Exception)
      {
        return null;
      }
    }

    public static string PrepareNugetPath(this FileSystemPath path)
    {
      if (PlatformUtil.IsRunningUnderWindows)
        return path.FileAccessPath;

      // Empty, relative or nonexistent paths are returned as they are, and a failed resolution is
      // logged and also falls back to the input path.
      if (path.IsEmpty || !path.IsAbsolute)
        return path.FileAccessPath;
      if (!path.ExistsDirectory && !path.ExistsFile)
        return path.FileAccessPath;

      try
      {
        return FileSystemUtil.GetFinalPathName(path, false).FileAccessPath;
      }
      catch (Exception e)
      {
        Logger.GetLogger("NuGetUtils").LogExceptionSilently(e);
        return path.FileAccessPath;
      }
    }
  }
}
