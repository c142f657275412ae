// Stand-in for the vendor platform's ISolutionCaches: the caches of the open solution.
using JetBrains.Util;

namespace JetBrains.ProjectModel.Caches
{
  public interface ISolutionCaches
  {
    FileSystemPath GetCacheFolder();
  }
}
