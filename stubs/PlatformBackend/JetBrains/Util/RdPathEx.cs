// Stand-in for the vendor platform's RdPathEx: paths of the protocol and of the file system. A
// path from the IDE belongs to the solution's interaction context (the remote machine in a remote
// environment).
using JetBrains.Rider.Model;

namespace JetBrains.Util
{
  public static class RdPathEx
  {
    public static VirtualFileSystemPath FromRd(this RdPath path) => VirtualFileSystemPath.TryParse(path.Value, InteractionContext.SolutionContext);

    public static RdPath ToRd(this VirtualFileSystemPath path) => new RdPath(path.FullPath);

    public static RdPath ToRd(this FileSystemPath path) => new RdPath(path.FullPath);
  }
}
