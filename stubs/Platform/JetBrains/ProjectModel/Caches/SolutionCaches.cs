// Stand-in for the vendor platform's solution caches: the folder of a solution's caches, below the
// shell's, named after the solution and a hash of its folder. A product's own caches derive from it
// (and then take its place as the solution's component).
using System;
using System.Security.Cryptography;
using System.Text;
using JetBrains.Application;
using JetBrains.Application.Environment;
using JetBrains.Application.PersistentMap;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.Settings.Storages;
using JetBrains.Util;

namespace JetBrains.ProjectModel.Caches
{
  [SolutionComponent]
  public class SolutionCaches : ISolutionCaches
  {
    private readonly ISolution mySolution;
    private readonly FileSystemPath myRoot;
    private FileSystemPath myFolder;

    public SolutionCaches(ISolution solution, ShellCaches shellCaches)
    {
      mySolution = solution;
      myRoot = shellCaches.Location.Combine("SolutionCaches");
    }

    public SolutionCaches(Lifetime lifetime, ILogger logger, ISettingsStore settingsStore, ISolution solution, IApplicationHost applicationHost,
      SolutionSettingsReadyForSolutionInstanceComponent solutionSettingsReady, DbDriverManager driverManager,
      PolymorphicMarshallers polymorphicMarshallers, IShellLocks locks)
    {
      mySolution = solution;
      myRoot = applicationHost.GetHostFolder(HostFolderLifetime.Local, null).Combine("Caches").Combine("SolutionCaches");
    }

    /// <summary>Where the caches are kept: in the shell's folder of caches.</summary>
    public CachesLocationType CacheLocation => CachesLocationType.SystemTemp;

    /// <summary>The name of the solution's cache folder: its name and a hash of its folder.</summary>
    protected virtual string HashedFolderName(string solutionName)
    {
      var hash = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(mySolution.SolutionDirectory.FullPath))).Substring(0, 8);
      return solutionName + "." + hash;
    }

    public FileSystemPath GetCacheFolder() => myFolder ??= myRoot.Combine(HashedFolderName(mySolution.Name));

    /// <summary>The values kept for the solution from one start to the next.</summary>
    public SolutionPersistentProperties PersistentProperties => myPersistentProperties ??= new SolutionPersistentProperties(GetCacheFolder().Combine("PersistentProperties.txt").FullPath);

    private SolutionPersistentProperties myPersistentProperties;
  }
}
