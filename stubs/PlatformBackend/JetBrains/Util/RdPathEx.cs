// Stand-in for the vendor platform's RdPathEx: paths of the protocol and of the file system.
using JetBrains.Rider.Model;

namespace JetBrains.Util
{
  public static class RdPathEx
  {
    public static VirtualFileSystemPath FromRd(this RdPath path) => VirtualFileSystemPath.TryParse(path.Path, InteractionContext.Local);

    public static RdPath ToRd(this VirtualFileSystemPath path) => new RdPath(path.FullPath);
  }
}
