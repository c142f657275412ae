/*
 * Searches one Visual Studio installation for places the worker can start from. The steps run in
 * order: the subclass's CanLoad version check, then the subclass's MSBuild assembly check, then
 * the search for SSDT folders under Extensions\Microsoft\SQLDB\DAC. Only SSDT folders holding both
 * data-tools assemblies are kept. Each kept folder becomes a suitable place whose single secondary
 * path is the subclass's MSBuild folder. Any failed step returns an empty collection, and every
 * failure except the version check also logs a warning.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Feature.Services.ExternalSources;
using JetBrains.MelbeTra.SolutionAnalysis.SqlProject;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.StartupPlace.Models;
using JetBrains.Util;
using static JetBrains.Util.DevEnv.DevenvHostDiscovery;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.StartupPlace.Vs;

internal abstract class VsSqlProjWorkerStartupPlaceProvider : IVsSqlProjWorkerStartupPlaceProvider
{
  private readonly ILogger myLogger;

  /// <summary>
  /// Lower bound for numbered SSDT subfolders: a folder named 120 is dropped, while 130 and 150 are
  /// kept.
  /// </summary>
  private const int MinimalSqlVersion = 130; // MSSQL 2016

  protected VsSqlProjWorkerStartupPlaceProvider(ILogger logger)
  {
    myLogger = logger;
  }

  public ICollection<SqlProjWorkerStartupPlace> GetWorkerStartupPlaces(InstalledVs installedVs)
  {
    if (!CanLoad(installedVs))
      return [];

    ICollection<string> crucialAssembliesNotFound = CheckCrucialAssembliesInVsInstallationFolder(installedVs.InstallDir);

    if (crucialAssembliesNotFound.Count != 0)
    {
      foreach (var assemblyName in crucialAssembliesNotFound)
      {
        myLogger.Warn($"Crucial assembly = {assemblyName} is missing in VS Installation directory.");
      }
      return [];
    }

    FileSystemPath ssdtPath = GetSsdtFolderPath(installedVs.InstallDir);

    FileSystemPath[] ssdtFolders = GetVersionFolders(ssdtPath)
                                   .Where(FolderContainsNeededAssemblies)
                                   .ToArray();

    if (ssdtFolders.Length == 0)
    {
      myLogger.Warn($"SSDT folder was not found for VS = {installedVs.Version4.Major}");
      return [];
    }

    return PrepareResults(installedVs.InstallDir, ssdtFolders);
  }

  protected virtual IEnumerable<FileSystemPath> GetVersionFolders(FileSystemPath pathToSsdtFolderWithVersions)
  {
    // Subfolders with non-numeric names get a null version, which the pattern rejects; the rest
    // are sorted newest first, so 130, 160 and abc give 160, 130.
    return pathToSsdtFolderWithVersions.GetChildDirectories().Select(x => new { Path = x, Version = Version(x) })
                                       .Where(x => x.Version is >= MinimalSqlVersion)
                                       .OrderByDescending(x => x.Version)
                                       .Select(x => x.Path);
  }

  public abstract bool CanLoad(InstalledVs installedVs);

  private static FileSystemPath GetSsdtFolderPath(FileSystemPath vsInstallationPath)
  {
    return vsInstallationPath.Combine(@"Extensions\Microsoft\SQLDB\DAC");
  }

  protected abstract FileSystemPath GetPathToMsBuildFolder(FileSystemPath vsInstallationFolder);

  /// <summary>
  /// By default nothing is reported missing; subclasses return the names of assemblies they could
  /// not find.
  /// </summary>
  protected virtual ICollection<string> CheckCrucialAssembliesInVsInstallationFolder(FileSystemPath vsInstallationFolder)
  {
    return [];
  }

  private bool FolderContainsNeededAssemblies(FileSystemPath ssdtFolder)
  {
    if (ssdtFolder.Combine("Microsoft.Data.Tools.Schema.Sql.dll").ExistsFile
        && ssdtFolder.Combine("Microsoft.Data.Tools.Utilities.dll").ExistsFile)
    {
      return true;
    }

    myLogger.Warn($"Crucial assembly was not found, folder = {ssdtFolder} is skipped");
    return false;
  }

  /// <summary>
  /// All places share the same MSBuild folder as their only secondary path, and their order follows
  /// the input, so the highest version comes first when the default ordering is used.
  /// </summary>
  private ICollection<SqlProjWorkerStartupPlace> PrepareResults(FileSystemPath vsInstallationDir,
                                                          IEnumerable<FileSystemPath> foldersWithVersions)
  {
    FileSystemPath msBuildFolder = GetPathToMsBuildFolder(vsInstallationDir);
    return foldersWithVersions.Select(path => SqlProjWorkerStartupPlace.Suitable(path, new[] { msBuildFolder }))
                              .ToArray();
  }

  private static int? Version(IPath fileSystemPath)
  {
    if (int.TryParse(fileSystemPath.Name, out int version))
      return version;
    return null;
  }
}
