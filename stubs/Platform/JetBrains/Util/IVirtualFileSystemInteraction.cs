// Stand-in for the vendor platform's IVirtualFileSystemInteraction: the file system of an
// interaction context, through which its paths are read.
namespace JetBrains.Util
{
  public interface IVirtualFileSystemInteraction
  {
    FileSystemPath.Existence GetExists(VirtualFileSystemPath path);
  }
}
