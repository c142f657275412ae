/*
 * Builds a map from a pair of CLI executable path and SDK major.minor to the directories that may
 * hold dotnet project templates. ProcessSession first chooses which CLIs and SDKs to scan: every
 * detected installation plus the runtime's own CLI for a new solution, or else only the current
 * solution's CLI, limited to SDKs at or below its SDK version. For each major.minor group it takes
 * the newest SDK and adds up to three folders: its Templates folder, a matching versioned folder
 * under a sibling templates directory, and a per-SDK user package folder. Workload template paths
 * are added per CLI, and one shared user package folder is added last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.platforms;
using JetBrains.Collections;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.Lifetimes;
using JetBrains.Rider.Backend.Features.ProjectModel.DotnetWorkloads;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.Toolset;
using JetBrains.Util;
using JetBrains.Util.dataStructures;
using NuGet.Versioning;


namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates
{
  [ShellComponent]
  public class DotNetTemplateSource
  {
    private readonly ILogger myLogger;
    private readonly RiderApplicationRuntime myRuntime;
    private readonly RiderSolutionManager mySolutionManager;
    private readonly WorkloadsTemplateLocator myWorkloadsTemplateLocator;
    private readonly DotNetCoreInstallationsDetector myDotNetCoreInstallationsDetector;
    
    public DotNetTemplateSource(ILogger logger, RiderApplicationRuntime runtime,
      RiderSolutionManager solutionManager, WorkloadsTemplateLocator workloadsTemplateLocator, DotNetCoreInstallationsDetector dotNetCoreInstallationsDetector)
    {
      myLogger = logger;
      myRuntime = runtime;
      mySolutionManager = solutionManager;
      myWorkloadsTemplateLocator = workloadsTemplateLocator;
      myDotNetCoreInstallationsDetector = dotNetCoreInstallationsDetector;
    }

    // If opening a new session/solution/folder, collect _all_ dotnet templates
    // If creating a new project in an existing solution, only collect templates
    // that can be used by that project, i.e. templates from the SDK the project
    // uses, and earlier versions of the SDK
    public OneToSetMap<SourcesKey, FileSystemPath> ProcessSession(bool createNewSolution)
    {
      // Keyed by CLI, so each CLI contributes its SDK list only once.
      var sdks = new Dictionary<IDotNetCoreCli, IReadOnlyCollection<DotNetCoreSdk>>();

      var solution = mySolutionManager.CurrentSolution;
      if (createNewSolution || solution == null)
      {
        myLogger.Verbose("Creating new solution, use all available SDKs");
        // Prepend puts the runtime toolset's CLI first, Distinct drops it if detection already
        // found it, and WhereNotNull removes the null that ?. yields when the runtime has no
        // toolset.
        foreach (var cli in myDotNetCoreInstallationsDetector.DetectSdkInstallations(InteractionContext.SolutionContext)
            .Prepend(myRuntime.GetDotNetCoreToolset()?.Cli).Distinct()
            .WhereNotNull())    // Just in case
        {
          sdks[cli] = cli.Sdks;
        }
      }
      else
      {
        myLogger.Verbose($"Creating new project in current solution, use current SDK and all below");
        var dotNetCoreToolset = solution.GetComponent<RiderSolutionToolset>().GetDotNetCoreToolset();
        if (dotNetCoreToolset != null)
        {
          var currentSdk = dotNetCoreToolset.Sdk;
          // With no SDK set on the toolset, all of the CLI's SDKs are used; otherwise, for a
          // current SDK of 7.0.200, 6.0.400 and 7.0.100 are kept and 8.0.100 is dropped.
          sdks[dotNetCoreToolset.Cli] = currentSdk == null
            ? dotNetCoreToolset.Cli.Sdks
            : dotNetCoreToolset.Cli.Sdks.Where(x => x.Version <= currentSdk.Version).ToIReadOnlyList();
        }
      }

      // Returning here leaves the map empty, so even the shared user package folder added at the
      // end is not included.
      if (sdks.IsEmpty())
      {
        myLogger.Verbose("No dotnet SDKs found, do not discover dotnet templates");
        return new OneToSetMap<SourcesKey, FileSystemPath>();
      }

      var mainTemplatesDirectory = Environment.SpecialFolder.UserProfile.Combine(".templateengine");
      var result = new OneToSetMap<SourcesKey, FileSystemPath>();

      foreach (var (api, dotNetCoreSdks) in sdks)
      {
        var cli = api!;
        var dotnetSdks = dotNetCoreSdks!;

        myLogger.Verbose($"CLI: \"{cli.InstallationFolder}\" SDKs: {dotnetSdks.Select(x => x.FolderName).AggregateString(";")}");

        // Groups SDKs by major.minor only, so 8.0.100 and 8.0.404 fall into the same 8.0 group.
        var sdkGrouped = dotnetSdks.GroupBy(x =>
          new RdProjectTemplateSdk(x.Version.Major, x.Version.Minor));

        foreach (var (templateSdk, versions) in sdkGrouped)
        {
          // Only the newest SDK of each group, e.g. 8.0.404, is used for the folders below.
          var pickLastInGroup = versions.OrderBy(x => x.Version).Last();
          var toolFolder = cli.GetSdkDirectory(pickLastInGroup).ToNativeFileSystemPath();

          var templatesSource = toolFolder.Combine("Templates");
          myLogger.Verbose(
            "dotnet templates source: '{0}', exists: {1}", templatesSource, templatesSource.ExistsDirectory);
          // The path is added whether or not it exists; existence is only logged. OneToSetMap lets
          // one key collect several paths.
          result.Add(new SourcesKey(cli.ExePath, templateSdk), templatesSource);

          // Newer SDKs also keep templates in versioned folders under the 'templates' directory next to 'sdk'
          if (NuGetVersion.TryParse(toolFolder.Name, out var sdkVersion))
          {
            // toolFolder is the dotnet sdk/<version> folder, so two levels up is the dotnet root,
            // searched for a child named "templates" in any letter case.
            var templateRootDirContainer = toolFolder.Directory.Directory.GetChildDirectories()
              .SingleItem(x => string.Equals(x.Name, "templates", StringComparison.OrdinalIgnoreCase));
            if (templateRootDirContainer != null)
            {
              var availableTemplateOfficialVersions = new List<NuGetVersion>();
              // Only child folders whose names parse as NuGet versions are candidates; any other
              // folder is ignored.
              foreach (var codePath in templateRootDirContainer.GetChildDirectories())
              {
                if (NuGetVersion.TryParse(codePath.Name, out var codePathVersion))
                {
                  availableTemplateOfficialVersions.Add(codePathVersion);
                }
              }

              // Example:
              //   toolFolder = ..\dotnet\sdk\11.0.100-preview.2\
              //   templates  = ..\dotnet\templates\<version>\
              //   the version equal to the SDK version is preferred, otherwise the greatest one with the same major.minor
              var templateToolSetCodePathVersion = availableTemplateOfficialVersions.SingleOrDefault(s => 
                s == sdkVersion) ?? availableTemplateOfficialVersions.Where(s => s.Major == sdkVersion.Major && s.Minor == sdkVersion.Minor).OrderByDescending(s => s).FirstOrDefault();
              if (templateToolSetCodePathVersion == null)
              {
                myLogger.Verbose("dotnet templates source (new layout): not found");
              }
              else
              {
                // OriginalVersion keeps the folder name text as it was parsed, so the path matches
                // the directory on disk.
                FileSystemPath realTemplatesSource = templateRootDirContainer / templateToolSetCodePathVersion.OriginalVersion;
                myLogger.Verbose($"dotnet templates source (new layout): '{realTemplatesSource}'");
                result.Add(new SourcesKey(cli.ExePath, templateSdk), realTemplatesSource);
              }
            }
            else
            {
              myLogger.Verbose($"dotnet templates source (new layout): no templates root directory found");
            }
          }
          else
          {
            myLogger.Verbose($"dotnet templates source (new layout): cannot parse sdk version '{toolFolder.Name}'");
          }

          // For a toolFolder named 8.0.404 this gives .templateengine/dotnetcli/v8.0.404/packages
          // under the user profile.
          var userTemplatesSource = mainTemplatesDirectory
            .Combine("dotnetcli")
            .Combine("v" + toolFolder.Name)
            .Combine("packages");
          myLogger.Verbose(
            "dotnet user templates source: '{0}', exists: {1}", userTemplatesSource, userTemplatesSource.ExistsDirectory);
          result.Add(new SourcesKey(cli.ExePath, templateSdk), userTemplatesSource);
        }
        // The workload locator gets every SDK of the CLI, not just the newest per group, and the
        // keys use the SDK value it returns.
        foreach (var (sdk, paths) in myWorkloadsTemplateLocator.LocateTemplates(cli, dotnetSdks))
        {
          myLogger.Verbose($"dotnet workload templates sources for {sdk}: {string.Join(", ", paths)}");
          result.AddRange(new SourcesKey(cli.ExePath, sdk), paths);
        }
      }
      
      var defaultUserTemplatesSource = mainTemplatesDirectory.Combine("packages");
      myLogger.Verbose("dotnet user templates source: '{0}', exists: {1}", defaultUserTemplatesSource,
        defaultUserTemplatesSource.ExistsDirectory);
      // A null CLI path with AnyNetSdk keys this folder as not tied to any particular CLI or SDK.
      result.Add(new SourcesKey(null, ProjectTemplatesHost.AnyNetSdk), defaultUserTemplatesSource);

      return result;
    }
  }
}
