// Stand-in for the vendor platform's NuGetConfigFile: a NuGet.Config that applies to the solution, with
// its package sources and folders.
using System.Collections.Generic;
using JetBrains.Util;
using NuGet.Configuration;
using NuGet.PackageManagement;

namespace JetBrains.ProjectModel.NuGet.Configs
{
  /// <summary>
  /// A NuGet.Config's path, restore consent, feeds and folders as given; with no path, the display
  /// name and header are empty.
  /// </summary>
  public sealed class NuGetConfigFile
  {
    private readonly IReadOnlyList<VirtualFileSystemPath> myFallbackFolders;

    public NuGetConfigFile(VirtualFileSystemPath configFilePath, PackageRestoreConsent restoreConsent, IReadOnlyList<NuGetFeed> feeds,
      IReadOnlyList<VirtualFileSystemPath> fallbackFolders, NuGetConfigPathProperty globalPackagesFolder, NuGetConfigPathProperty repositoryPath)
    {
      ConfigFilePath = configFilePath;
      RestoreConsent = restoreConsent;
      Feeds = feeds;
      myFallbackFolders = fallbackFolders;
      GlobalPackagesFolder = globalPackagesFolder;
      RepositoryPath = repositoryPath;
    }

    public VirtualFileSystemPath ConfigFilePath { get; }
    public string DisplayName => ConfigFilePath?.Name ?? "";
    public string DetailedInfoHeader => ConfigFilePath?.FullPath ?? "";
    public PackageRestoreConsent RestoreConsent { get; }
    public IReadOnlyList<NuGetFeed> Feeds { get; }
    public NuGetConfigPathProperty GlobalPackagesFolder { get; }
    public NuGetConfigPathProperty RepositoryPath { get; }

    public IReadOnlyList<VirtualFileSystemPath> GetFallbackFolders() => myFallbackFolders;
  }
}
