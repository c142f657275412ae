// Stand-in for the vendor platform's RdPathEx: paths of the protocol and of the file system. A
// path from the IDE belongs to the solution's interaction context (the remote machine in a remote
// environment).
using JetBrains.Rider.Model;

namespace JetBrains.Util
{
  public static class RdPathEx
  {
    public static VirtualFileSystemPath FromRd(this RdPath path) => VirtualFileSystemPath.TryParse(path.Value, InteractionContext.SolutionContext);

    /// <summary>The path of the model's path; the empty path for none.</summary>
    public static VirtualFileSystemPath FromRdSafe(this RdPath path) => path == null ? VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.SolutionContext) : path.FromRd();

    public static RdPath ToRd(this VirtualFileSystemPath path) => new RdPath(path.FullPath);

    public static RdPath ToRd(this FileSystemPath path) => new RdPath(path.FullPath);
  }
}
