// Stand-in for the vendor platform's NuGetFolderManager: the folders that NuGet's settings for the
// solution name (global packages, HTTP cache, plug-ins cache, temporary folder, fallback folders and
// those that providers add), and their sizes on disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.Util;
using NuGet.Common;
using NuGet.Configuration;

namespace JetBrains.ProjectModel.NuGet.Folders
{
  [SolutionComponent]
  public class NuGetFolderManager
  {
    private readonly NuGetConfigManager myConfigManager;
    private readonly IEnumerable<INuGetAdditionalFolderProvider> myProviders;

    public NuGetFolderManager(NuGetConfigManager configManager, IEnumerable<INuGetAdditionalFolderProvider> providers)
    {
      myConfigManager = configManager;
      myProviders = providers;
    }

    public NuGetFolders CurrentFolders
    {
      get
      {
        var settings = myConfigManager.Settings;
        VirtualFileSystemPath Path(string path) => VirtualFileSystemPath.Parse(path, InteractionContext.SolutionContext);
        var folders = new List<NuGetFolder>
        {
          new NuGetFolder("Global packages", NuGetFolderKind.GlobalPackages, Path(SettingsUtility.GetGlobalPackagesFolder(settings))),
          new NuGetFolder("HTTP cache", NuGetFolderKind.HttpCache, Path(SettingsUtility.GetHttpCacheFolder())),
          new NuGetFolder("Plug-ins cache", NuGetFolderKind.PluginsCache, Path(SettingsUtility.GetPluginsCacheFolder())),
          new NuGetFolder("Temp", NuGetFolderKind.Temp, Path(NuGetEnvironment.GetFolderPath(NuGetFolderPath.Temp)))
        };
        folders.AddRange(SettingsUtility.GetFallbackPackageFolders(settings).Select(folder => new NuGetFolder("Fallback packages", NuGetFolderKind.FallbackPackageFolder, Path(folder))));
        folders.AddRange(myProviders.SelectMany(provider => provider.GetAdditionalFallbackFolders()).Select(folder => new NuGetFolder("NuGet fallback", NuGetFolderKind.NuGetFallbackFolder, folder)));
        return new NuGetFolders(folders);
      }
    }

    /// <summary>The bytes of the files below the folder, 0 for a folder that is not there.</summary>
    public long GetFolderSize(NuGetFolder folder) =>
      Directory.Exists(folder.Path.FullPath) ? new DirectoryInfo(folder.Path.FullPath).EnumerateFiles("*", SearchOption.AllDirectories).Sum(file => file.Length) : 0;

    /// <summary>Whether the folder is cleared by itself: no folder is, the user clears them.</summary>
    public bool GetFolderAutoClearMode(NuGetFolder folder) => false;
  }
}
