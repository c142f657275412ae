// Stand-in for the vendor platform's FileSystemUtil: file system helpers.
using System.IO;

namespace JetBrains.Util
{
  public static class FileSystemUtil
  {
    public static string GetCurrentDirectory() => Directory.GetCurrentDirectory();
  }
}
