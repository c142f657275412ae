/*
 * Handles installations with major version 17 or higher, which also covers every later version. It
 * looks for MSBuild under MSBuild\Current\Bin, two levels above the install directory, and
 * requires Microsoft.Build.Framework.dll to be there.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Util;
using static JetBrains.Util.DevEnv.DevenvHostDiscovery;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.StartupPlace.Vs;

[ShellComponent]
internal class Vs22SqlProjWorkerStartupPlaceProvider : VsSqlProjWorkerStartupPlaceProvider
{
  private const string PathToMsBuild = @"MSBuild\Current\Bin\";

  public Vs22SqlProjWorkerStartupPlaceProvider(ILogger logger) : base(logger)
  {
  }

  public override bool CanLoad(InstalledVs installedVs)
  {
    return installedVs.Version4.Major >= 17;
  }

  /// <summary>
  /// Uses the DAC folder itself rather than its numbered subfolders, so the base's minimum-version
  /// filter and ordering do not apply.
  /// </summary>
  protected override IEnumerable<FileSystemPath> GetVersionFolders(FileSystemPath path)
  {
    yield return path;
  }

  protected override ICollection<string> CheckCrucialAssembliesInVsInstallationFolder(FileSystemPath vsInstallationFolder)
  {
    if (GetPathToMsBuildFolder(vsInstallationFolder).Combine("Microsoft.Build.Framework.dll").ExistsFile)
      return [];
    return new[] { "Microsoft.Build.Framework.dll" };
  }

  protected override FileSystemPath GetPathToMsBuildFolder(FileSystemPath vsInstallationFolder)
  {
    return vsInstallationFolder.Parent.Parent.Combine(PathToMsBuild);
  }
}
