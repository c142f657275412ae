// Stand-in for the vendor platform's IFileLocationsBlacklist: the files that navigation does not go to.
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.Navigation
{
  public interface IFileLocationsBlacklist
  {
    bool IsBlacklisted(VirtualFileSystemPath path);
  }
}
