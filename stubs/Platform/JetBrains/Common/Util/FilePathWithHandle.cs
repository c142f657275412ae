// Stand-in for the vendor platform's FilePathWithHandle: a file path, with the handle of the
// machine or process that holds the file where it is not this one (null for a local file).
using JetBrains.Util;

namespace JetBrains.Common.Util
{
  public sealed class FilePathWithHandle
  {
    public FilePathWithHandle(FileSystemPath path, object handle = null)
    {
      Path = path;
      Handle = handle;
    }

    public FileSystemPath Path { get; }
    public object Handle { get; }

    public FileSystemPath FilePath => Path;
    public string Name => Path.Name;

    public static explicit operator FilePathWithHandle(FileSystemPath path) => new FilePathWithHandle(path);

    /// <summary>Whether no file is named (a dialog that was dismissed).</summary>
    public bool IsNullOrEmpty() => Path.IsNullOrEmpty();
  }
}
