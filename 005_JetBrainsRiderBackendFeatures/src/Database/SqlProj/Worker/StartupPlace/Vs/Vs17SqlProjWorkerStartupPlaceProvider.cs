/*
 * Handles installations with major version 15. It looks for MSBuild under MSBuild\15.0\Bin, two
 * levels above the install directory, and rejects the installation when
 * Microsoft.Build.Framework.dll is not there.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Util;
using static JetBrains.Util.DevEnv.DevenvHostDiscovery;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.StartupPlace.Vs;

[ShellComponent]
internal class Vs17SqlProjWorkerStartupPlaceProvider : VsSqlProjWorkerStartupPlaceProvider
{
  private const string PathToMsBuild = @"MSBuild\15.0\Bin\";

  public Vs17SqlProjWorkerStartupPlaceProvider(ILogger logger) : base(logger)
  {
  }

  public override bool CanLoad(InstalledVs installedVs)
  {
    return installedVs.Version4.Major == 15;
  }

  protected override ICollection<string> CheckCrucialAssembliesInVsInstallationFolder(FileSystemPath vsInstallationFolder)
  {
    if (GetPathToMsBuildFolder(vsInstallationFolder).Combine("Microsoft.Build.Framework.dll").ExistsFile)
      return [];
    return new[] { "Microsoft.Build.Framework.dll" };
  }

  protected override FileSystemPath GetPathToMsBuildFolder(FileSystemPath vsInstallationFolder)
  {
    // For an install directory of C:\VS\Common7\IDE this gives C:\VS\MSBuild\15.0\Bin.
    return vsInstallationFolder.Parent.Parent.Combine(PathToMsBuild);
  }
}
