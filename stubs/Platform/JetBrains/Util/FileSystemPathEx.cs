// Stand-in for the vendor platform's checks on file paths.
namespace JetBrains.Util
{
  public static class FileSystemPathEx
  {
    public static bool IsValidAndExistFile(this FileSystemPath path) => path != null && !path.IsEmpty && path.ExistsFile;
  }
}
