// Stand-in for the vendor platform's FilePathWithHandle: the path of a snapshot file and the
// handle of it that another process holds open, if any.
using JetBrains.Util;

namespace JetBrains.Common.Util
{
  public sealed class FilePathWithHandle
  {
    public FilePathWithHandle(FileSystemPath filePath, InterProcessHandle handle = default)
    {
      FilePath = filePath;
      Handle = handle;
    }

    public FileSystemPath FilePath { get; }
    public InterProcessHandle Handle { get; }
    public string Name => FilePath.Name;

    public override string ToString() => FilePath.ToString();
  }
}
