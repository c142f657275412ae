// Stand-in for the vendor platform's list of the files that navigation does not go to (none here).
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.Navigation
{
  [SolutionComponent]
  public class FileLocationsBlacklist : IFileLocationsBlacklist
  {
    public bool IsBlacklisted(VirtualFileSystemPath path) => false;
  }
}
