// Stand-in for the vendor platform's writing of a file through a stream: the file (and its folder)
// is created, or emptied where it exists, and the action writes it.
using System;
using System.IO;

namespace JetBrains.Util
{
  public static class FileSystemPathStreamEx
  {
    public static void WriteStream(this FileSystemPath path, Action<Stream> write)
    {
      path.Parent.CreateDirectory();
      using var stream = File.Create(path.FullPath);
      write(stream);
    }
  }
}
