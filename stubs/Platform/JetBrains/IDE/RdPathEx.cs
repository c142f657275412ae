// Stand-in for the vendor platform's conversions of paths into the protocol and back: a path from
// the IDE belongs to the solution's interaction context (the remote machine in a remote environment).
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.IDE
{
  public static class RdPathEx
  {
    public static RdPath ToRd(this VirtualFileSystemPath path) => new RdPath(path.FullPath);

    public static RdPath ToRd(this FileSystemPath path) => new RdPath(path.FullPath);

    public static VirtualFileSystemPath FromRd(this RdPath path) => VirtualFileSystemPath.TryParse(path.Value, InteractionContext.SolutionContext);
  }
}
