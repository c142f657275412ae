/*
 * Builds NuGet fallback package path resolvers from either a NuGet config or a lock file. Both
 * methods keep only folders that exist on disk as directories. Both return null instead of
 * throwing when anything fails.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.ProjectModel.NuGet.ProjectModel;
using JetBrains.Util;
using NuGet.Configuration;
using NuGet.Packaging;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Util
{
  public static class NuGetUtility
  {
    [CanBeNull]
    public static FallbackPackagePathResolver GetFallbackPathResolver(
      [NotNull] this INuGetConfig nuGetConfig)
    {
      try
      {
        // The user package folder is passed as is; only the fallback folders are filtered by
        // existence.
        var pathContext = nuGetConfig.GetPathContextSafe();

        var existingFallbackFolders = pathContext.FallbackPackageFolders
          .Where(f => VirtualFileSystemPath.TryParse(f, InteractionContext.SolutionContext).ExistsDirectory);

        return new FallbackPackagePathResolver(pathContext.UserPackageFolder, existingFallbackFolders);
      }
      catch (Exception)
      {
        return null;
      }
    }

    [CanBeNull]
    public static FallbackPackagePathResolver GetFallbackPathResolver(
      [NotNull] this NuGetLockFileInfo lockFileInfo)
    {
      try
      {
        // ToList keeps the order of PackageFolderPaths, which decides which folder is treated as
        // the user folder.
        var existingFallbackFolders = lockFileInfo.PackageFolderPaths
          .Where(f => VirtualFileSystemPath.TryParse(f, InteractionContext.SolutionContext).ExistsDirectory)
          .ToList();

        // The first existing folder becomes the user package folder and the rest become fallbacks.
        // If none exist, First throws and the method returns null.
        var userPackagesFolder = existingFallbackFolders.First();
        var packageFallbackFolders = existingFallbackFolders.Skip(1);

        return new FallbackPackagePathResolver(userPackagesFolder, packageFallbackFolders);
      }
      catch (Exception)
      {
        return null;
      }
    }
  }
}
