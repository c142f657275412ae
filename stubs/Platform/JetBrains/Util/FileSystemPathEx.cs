// Stand-in for the vendor platform's extension methods on FileSystemPath that also take a null
// path.
namespace JetBrains.Util
{
  public static class FileSystemPathEx
  {
    public static bool IsNullOrEmpty(this FileSystemPath path) => path == null || path.IsEmpty;
    public static bool IsValidAndExistFile(this FileSystemPath path) => path != null && path.IsValidOnCurrentOS && path.ExistsFile;
  }
}
