/*
 * Handles installations with major version 16. It looks for MSBuild under MSBuild\Current\Bin, two
 * levels above the install directory, and rejects the installation when
 * Microsoft.Build.Framework.dll is missing from that folder.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.MelbeTra.SolutionAnalysis.SqlProject;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.StartupPlace.Models;
using JetBrains.Util;
using static JetBrains.Util.DevEnv.DevenvHostDiscovery;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.StartupPlace.Vs;

[ShellComponent]
internal class Vs19SqlProjWorkerStartupPlaceProvider : VsSqlProjWorkerStartupPlaceProvider
{
  private const string PathToMsBuild = @"MSBuild\Current\Bin\";

  public Vs19SqlProjWorkerStartupPlaceProvider(ILogger logger) : base(logger)
  {
  }

  public override bool CanLoad(InstalledVs installedVs)
  {
    return installedVs.Version4.Major == 16;
  }

  protected override ICollection<string> CheckCrucialAssembliesInVsInstallationFolder(FileSystemPath vsInstallationFolder)
  {
    // An empty result means nothing is missing, and the base class then goes on to search for SSDT
    // folders.
    if (GetPathToMsBuildFolder(vsInstallationFolder).Combine("Microsoft.Build.Framework.dll").ExistsFile)
      return [];
    return new[] { "Microsoft.Build.Framework.dll" };
  }

  protected override FileSystemPath GetPathToMsBuildFolder(FileSystemPath vsInstallationFolder)
  {
    return vsInstallationFolder.Parent.Parent.Combine(PathToMsBuild);
  }
}
