/*
 * Scans .NET SDK installations on disk for installed workloads and records them per SDK major
 * version in a shared, observable workloads entry. The entry's IsUpdateInProgress flag is raised
 * before the scan and cleared after it. Installations come from the detector plus the runtime's
 * own toolset CLI. Each child of an installation's metadata/workloads folder is read as a version
 * folder. The file names under its InstalledWorkloads folder become workload entries that are
 * merged into the existing map rather than replacing it.
 */
using System;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.platforms;
using JetBrains.Collections.Viewable;
using JetBrains.Rd.Base;
using JetBrains.RdBackend.Common.Features.Toolset;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates
{
  [ShellComponent]
  public class DotNetWorkloadManager
  {
    private readonly ILogger myLogger;
    private readonly DotNetCoreInstallationsDetector myDotNetCoreInstallationsDetector;
    private readonly RiderApplicationRuntime myRuntime;

    public DotNetWorkloadManager(ILogger logger,
      DotNetCoreInstallationsDetector dotNetCoreInstallationsDetector, RiderApplicationRuntime runtime)
    {
      myLogger = logger;
      myDotNetCoreInstallationsDetector = dotNetCoreInstallationsDetector;
      myRuntime = runtime;
    }

    public void DetectInstalledWorkloads(
      IViewableProperty<RdWorkloadsEntry> workloadEntry)
    {
      myLogger.Info("Start detect sdk installations");
      workloadEntry.Value.IsUpdateInProgress.Set(true);
      var sdkWorkloadMap = workloadEntry.Value.InstalledWorkloadsToSdk;
      // The runtime toolset CLI may be null, so it is put in front of the detected list,
      // duplicates are removed, and nulls are then dropped.
      var primeList = myDotNetCoreInstallationsDetector.DetectSdkInstallations(InteractionContext.SolutionContext)
        .Prepend(myRuntime.GetDotNetCoreToolset()?.Cli).Distinct().WhereNotNull();

      // Each installation yields a sequence of child folders, which the loop below flattens.
      var sdkFolders = primeList.Select(
          p => p.InstallationFolder.Combine("metadata").Combine("workloads")
            .GetChildDirectories("*"));
      
      foreach (var folder in sdkFolders.SelectMany(x => x))
      {
        try
        {
          // For a folder named 8.0.100 this yields 8. If the first segment is not an integer, the
          // call throws and the empty catch skips that folder.
          var version = int.Parse(folder.Name.Split('.').First());

          var path = folder.Combine("InstalledWorkloads");
          if (!path.ExistsDirectory)
            continue;

          var workloads = path.GetChildFiles("*")
            .Select(fp => new RdWorkload(fp.Name)).ToList();

          // The key carries only the major version, so folders such as 8.0.100 and 8.0.200 add to
          // the same entry.
          var sdk = new RdProjectTemplateSdk(version, default);
          if (sdkWorkloadMap.ContainsKey(sdk))
          {
            sdkWorkloadMap[sdk].AddRange(workloads);
          }
          else
          {
            sdkWorkloadMap.Add(sdk, workloads);
          }
        }
        catch (Exception)
        {
        }
      }

      workloadEntry.Value.IsUpdateInProgress.Set(false);
      myLogger.Info("Finish detecting sdk installations");
    }
  }
}
