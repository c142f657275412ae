// Stand-in for the vendor platform's solution caches: the folder of a solution's caches, below the
// shell's, named after the solution and a hash of its folder.
using System;
using System.Security.Cryptography;
using System.Text;
using JetBrains.Application.PersistentMap;
using JetBrains.Util;

namespace JetBrains.ProjectModel.Caches
{
  [SolutionComponent]
  public class SolutionCaches : ISolutionCaches
  {
    private readonly FileSystemPath myFolder;

    public SolutionCaches(ISolution solution, ShellCaches shellCaches)
    {
      var hash = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(solution.SolutionDirectory.FullPath))).Substring(0, 8);
      myFolder = shellCaches.Location.Combine("SolutionCaches").Combine(solution.Name + "." + hash);
    }

    public FileSystemPath GetCacheFolder() => myFolder;

    /// <summary>The values kept for the solution from one start to the next.</summary>
    public SolutionPersistentProperties PersistentProperties => myPersistentProperties ??= new SolutionPersistentProperties(myFolder.Combine("PersistentProperties.txt").FullPath);

    private SolutionPersistentProperties myPersistentProperties;
  }
}
