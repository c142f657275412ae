using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.platforms;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.Toolset;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates;
using JetBrains.Rider.Model;
using JetBrains.Util;
using NuGet.Versioning;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates
{
  /// <summary>
  /// Shell component, so one instance serves every solution; per-solution state is read from the
  /// current solution on each call.
  /// </summary>
  [ShellComponent]
  public class DotNetTemplateSource
  {
    private readonly ILogger myLogger;
    private readonly RiderApplicationRuntime myRuntime;
    private readonly RiderSolutionManager mySolutionManager;

    public DotNetTemplateSource(ILogger logger, RiderApplicationRuntime runtime, RiderSolutionManager solutionManager)
    {
      myLogger = logger;
      myRuntime = runtime;
      mySolutionManager = solutionManager;
    }

    [NotNull]
    public OneToSetMap<RdProjectTemplateSdk, FileSystemPath> ProcessSession([NotNull] RdProjectTemplateSession session)
    {
      IDotNetCoreCli cli = null;
      var sdks = new List<DotNetCoreSdk>();
      var solution = mySolutionManager.CurrentSolution;
      if (session.CreatingNewSolution || solution == null)
      {
        // Use all SDKs when creating a new solution, because it will require a restore to ensure a functional solution
        myLogger.Verbose("Creating new solution, use all available SDKs");
        var toolset = myRuntime.GetDotNetCoreToolset();
        if (toolset != null)
        {
          cli = toolset.Cli;
          sdks.AddRange(toolset.Cli.Sdks);
        }
      }
      else
      {
        // Use target project's SDK and all before, to avoid mismatch errors unless needed and then restore will handle
        myLogger.Verbose("Creating new project in current solution, use current SDK and all below");
        var toolset = solution.GetComponent<RiderSolutionToolset>().GetDotNetCoreToolset();
        if (toolset != null)
        {
          cli = toolset.Cli;
          var currentSdk = toolset.Sdk;
          // Only SDKs at or below the solution's SDK are kept; with no resolved SDK, every
          // installed SDK is used.
          sdks.AddRange(currentSdk != null
                          ? toolset.Cli.Sdks.Where(x => x.Version <= currentSdk.Version)
                          : toolset.Cli.Sdks);
        }
      }

      // A toolset with no SDKs yields an empty map rather than partial sources.
      if (cli == null || sdks.IsEmpty())
      {
        myLogger.Verbose("No dotnet SDKs found, do not discover dotnet templates");
        return new OneToSetMap<RdProjectTemplateSdk, FileSystemPath>();
      }

      myLogger.Verbose($"CLI: \"{cli.InstallationFolder}\" SDKs: {sdks.Select(x => x.FolderName).AggregateString(";")}");

#pragma warning disable 618
      // The template engine stores user templates under the profile, for example
      // ~/.templateengine.
      var userProfile = FileSystemPathEx.Combine(Environment.SpecialFolder.UserProfile, ".templateengine");
#pragma warning restore 618
      var result = new OneToSetMap<RdProjectTemplateSdk, FileSystemPath>();

      // Group all templates by SDK Version shown in Rider New Project Wizard.
      foreach (var (sdk, source) in sdks.GroupBy(x => new RdProjectTemplateSdk(x.Version.Major, x.Version.Minor)))
      {
        // Use the latest SDK of the group for the template source location.
        var latest = source.OrderBy(x => x.Version).Last();
        // Every SDK in a group shares the directory of the newest one, so each major.minor key
        // gets one set of paths; for example, 6.0.100 and 6.0.400 both resolve to the 6.0.400
        // folder.
        var dotnetSdkDirectory = cli.GetSdkDirectory(latest).ToNativeFileSystemPath();
        var dotnetSdkTempaltesSource = dotnetSdkDirectory.Combine("Templates");
        myLogger.Verbose($"dotnet templates source: '{dotnetSdkTempaltesSource}', exists: {dotnetSdkTempaltesSource.ExistsDirectory}");
        // Paths are added even when the directory does not exist; the existence check is only
        // logged.
        result.Add(sdk, dotnetSdkTempaltesSource);

        // The templates folder is sibling to the sdk folder, rather than a deeper 'templates' folder
        var dotnetSdkPackage = dotnetSdkDirectory.Name;
        // The SDK folder name is parsed as a version; names that do not parse skip the new-layout
        // lookup, but the SDK's own Templates folder and the user folder are still added.
        if (NuGetVersion.TryParse(dotnetSdkPackage, out var sdkVersion))
        {
          // Take version number from root '*/templates' folder IFF it exists
          var templatesRootFolder = dotnetSdkDirectory
                                    .Directory
                                    .Directory
                                    .GetChildDirectories()
                                    .SingleItem(x => string.Equals(x.Name, "templates", StringComparison.OrdinalIgnoreCase));
          // SingleItem gives null when no child is named "templates", case-insensitively, or when
          // more than one matches.
          if (templatesRootFolder != null)
          {
            var versions = new List<NuGetVersion>();
            foreach (var folder in templatesRootFolder.GetChildDirectories())
            {
              if (NuGetVersion.TryParse(folder.Name, out var version))
                versions.Add(version);
            }

            // Get exact match or the last semver build in the same major.minor release
            var data = versions.SingleOrDefault(s => s == sdkVersion)
                       ?? versions.Where(s => s.Major == sdkVersion.Major && s.Minor == sdkVersion.Minor).OrderByDescending(s => s).Select(s => s).FirstOrDefault();

            var drop = data;
            if (drop == null)
            {
              myLogger.Verbose($"dotnet templates source (new layout): not found");
            }
            else
            {
              // OriginalVersion keeps the folder name as it was on disk, so "6.0.100" is not
              // normalized before being combined back into a path.
              var dotnetSdkTemplatesFolder = templatesRootFolder / drop.OriginalVersion;
              myLogger.Verbose($"dotnet templates source (new layout): '{dotnetSdkTemplatesFolder}'");
              result.Add(sdk, dotnetSdkTemplatesFolder);
            }
          }
          else
            myLogger.Verbose($"dotnet templates source (new layout): no templates root directory found");
        }
        else
        {
          myLogger.Verbose($"dotnet templates source (new layout): cannot parse sdk version '{dotnetSdkPackage}'");
        }

        // Templates installed by the dotnet CLI for a specific SDK version live in the user profile.
        var nugetCacheId = $"v{dotnetSdkDirectory.Name}";
        // Uses ~/.templateengine/dotnetcli/v<sdk>/packages
        var dotnetUserTemplatesSource = userProfile.Combine("dotnetcli").Combine(nugetCacheId).Combine("packages");
        myLogger.Verbose($"dotnet user templates source: '{dotnetUserTemplatesSource}', exists: {dotnetUserTemplatesSource.ExistsDirectory}");
        result.Add(sdk, dotnetUserTemplatesSource);
      }

      // Template pack target
      var templatePackRoot = cli.InstallationFolder.ToNativeFileSystemPath()
                                .GetChildDirectories()
                                .SingleItem(x => string.Equals(x.Name, "template-packs", StringComparison.OrdinalIgnoreCase));
      if (templatePackRoot != null)
      {
        myLogger.Verbose($"dotnet template pack source: '{templatePackRoot}'");
        // Template packs and the default user package folder are not tied to an SDK, so they go
        // under the Unknown key once, outside the per-SDK loop.
        result.Add(ProjectTemplatesHost.Unknown, templatePackRoot);
      }

      // Template engine's default user package directory.
      // Uses ~/.templateengine/packages
      var userTemplatePackSource = userProfile.Combine("packages");
      myLogger.Verbose($"dotnet user templates source: '{userTemplatePackSource}', exists: {userTemplatePackSource.ExistsDirectory}");
      result.Add(ProjectTemplatesHost.Unknown, userTemplatePackSource);

      return result;
    }
  }
}
