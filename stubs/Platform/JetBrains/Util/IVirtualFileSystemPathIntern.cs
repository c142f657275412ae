// Stand-in for the vendor platform's IVirtualFileSystemPathIntern: the interning of an interaction context's paths.
namespace JetBrains.Util
{
  public interface IVirtualFileSystemPathIntern
  {
  }
}
