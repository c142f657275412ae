using JetBrains.Util;
using NuGet.Configuration;
using NuGet.Frameworks;
using NuGet.ProjectManagement;
using NuGet.ProjectModel;
using System;
using System.Collections.Generic;

namespace JetBrains.Rider.Backend.Features.NuGet.ProjectSystems
{
  public static class PackageSpecExtensions
  {
    /// <summary>
    /// Returns a copy with restore settings from the context; any failure is logged and the
    /// unchanged input spec is returned.
    /// </summary>
    public static PackageSpec ApplyContext(this PackageSpec packageSpec, DependencyGraphCacheContext context, ILogger logger)
    {
      try
      {
        var cachedPackageSpec = packageSpec.Clone();

        cachedPackageSpec.RestoreMetadata.ConfigFilePaths = context.Settings.GetConfigFilePaths();
        cachedPackageSpec.RestoreMetadata.PackagesPath = SettingsUtility.GetGlobalPackagesFolder(context.Settings);

        // This is a workaround to make our external reference checks working in case of vcxproj file
        // since nuget was not able to determine the framework in this case (see Nuget.Frameworks usage in specs)
        if (packageSpec.FilePath?.EndsWith(".vcxproj", StringComparison.OrdinalIgnoreCase) == true)
        {
          // Replaces every declared framework with one native framework so the vcxproj project
          // resolves against a single known target.
          cachedPackageSpec.TargetFrameworks.Clear();
          cachedPackageSpec.TargetFrameworks.Add(new TargetFrameworkInformation
          {
            FrameworkName = NuGetFramework.Parse("Native, Version=0.0")
          });
          cachedPackageSpec.RestoreMetadata.OriginalTargetFrameworks = new List<string> { "native" };
        }

        return cachedPackageSpec;
      }
      catch (Exception e)
      {
        logger.LogExceptionSilently(e);
        return packageSpec;
      }
    }
  }
}
